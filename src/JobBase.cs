using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

/// <summary>
/// One request or job against an account: the bucket, key, query and headers of its request, the
/// signed send, the reply, the error taken from a failed reply, and the flags and events a
/// WorkerPool and the commands drive it by.
/// </summary>
internal abstract class JobBase
{
    /// <summary>
    /// Hex SHA-256 of an empty body, the payload hash of every request without one.
    /// </summary>
    public static readonly string EmptyPayloadHash = new HashValue(4, HashValue.CreateAlgorithm(4).ComputeHash(new byte[0])).HexString;

    private static int lastId;

    public readonly int JobId = Interlocked.Increment(ref lastId);

    private AccountBase account;

    /// <summary>
    /// The job's account; a job given none runs with the active one.
    /// </summary>
    public AccountBase Account
    {
        get
        {
            return account ?? ProfileStore.ActiveItem;
        }
        set
        {
            account = value;
        }
    }

    public ProxyOptions Proxy;

    public ConditionSet Conditions;

    public WorkerPool Pool;

    public EventHandler Completed;

    public string BucketName;

    public string ObjectKey;

    public string VersionId;

    public string LocalPath;

    public string ErrorCode;

    public string ErrorMessage;

    public string ErrorTitle;

    public long BytesDone;

    public long AverageRate;

    public long TotalBytes = -1L;

    public int Stage;

    public uint MaxRetries = 2u;

    public uint RetryCount;

    public bool ge = true;

    public bool gf = true;

    public bool gi;

    public bool LogsStart = true;

    public bool hk;

    /// <summary>
    /// What the caller that queued the job keeps with it (the copy a listing fans out, the upload a walk feeds).
    /// </summary>
    public object Info;

    public string TargetPath;

    public long TargetSize;

    public readonly RunGuard Guard = new RunGuard();

    public readonly SortedDictionary<string, string> QueryParameters = new SortedDictionary<string, string>(StringComparer.Ordinal);

    private readonly SortedDictionary<string, string> headers = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    private readonly SortedDictionary<string, string> signedHeaders = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    private RefCounted host;

    private volatile bool cancelled;

    private volatile bool stopRequested;

    private volatile bool failed;

    private bool initialized;

    private DateTime started;

    private WebException lastError;

    public virtual void Execute()
    {
    }

    protected virtual string Label()
    {
        return GetType().Name;
    }

    public virtual RefCounted Counter
    {
        get
        {
            return host;
        }
        set
        {
            host = value;
        }
    }

    /// <summary>
    /// The job was cancelled; Execute returns at once and loops stop.
    /// </summary>
    public bool IsCancelled
    {
        get
        {
            return cancelled;
        }
    }

    /// <summary>
    /// A stop was asked for (or the job was cancelled); copy loops end at the next block.
    /// </summary>
    public bool IsStopping
    {
        get
        {
            return cancelled || stopRequested;
        }
    }

    /// <summary>
    /// The job ended with an error.
    /// </summary>
    public bool IsFailed
    {
        get
        {
            return failed;
        }
    }

    /// <summary>
    /// The job ran to its end without an error.
    /// </summary>
    public bool IsSuccessful
    {
        get
        {
            return Stage == 2 && !failed && !cancelled;
        }
    }

    public bool IsInitialized
    {
        get
        {
            return initialized;
        }
    }

    public virtual bool IsFinished
    {
        get
        {
            return Stage == 2;
        }
    }

    public string Description
    {
        get
        {
            return string.IsNullOrEmpty(ErrorMessage) ? Label() : ErrorMessage;
        }
    }

    public SortedDictionary<string, string> SignedHeaders
    {
        get
        {
            return signedHeaders;
        }
    }

    public virtual void Initialize()
    {
        initialized = true;
    }

    /// <summary>
    /// Marks the job running: clears the last error and logs its start.
    /// </summary>
    public void Begin()
    {
        started = DateTime.Now;
        Stage = 1;
        ErrorCode = null;
        ErrorMessage = null;
        failed = false;
        if (LogsStart)
            LogWriter.LogVerbose(Label());
    }

    public virtual void Cancel()
    {
        cancelled = true;
    }

    public virtual void Stop()
    {
        stopRequested = true;
    }

    public virtual void Suspend()
    {
    }

    public virtual void Resume()
    {
    }

    public virtual void Reset()
    {
    }

    public virtual void StopTimer()
    {
    }

    public virtual void RunOnDispatcher(Action a)
    {
        a();
    }

    protected virtual void TryResolve()
    {
    }

    protected virtual bool IsAvailable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Called by WorkerPool before a job is queued or run.
    /// </summary>
    public void ClearStop()
    {
        stopRequested = false;
    }

    /// <summary>
    /// Cancelled by the pool before it ran.
    /// </summary>
    public void CancelQueued()
    {
        Cancel();
    }

    /// <summary>
    /// Stopped by the pool before it ran.
    /// </summary>
    public void StopQueued()
    {
        Stop();
        Stage = 2;
    }

    /// <summary>
    /// Cleanup after the run: the job is finished, its completion handler runs once and it lets go
    /// of the counter it was holding.
    /// </summary>
    public void End()
    {
        StopTimer();
        Stage = 2;
        EventHandler handler = Interlocked.Exchange(ref Completed, null);
        if (handler != null)
            handler(this, EventArgs.Empty);
        if (Counter != null)
            Counter.ReleaseAndNotify();
    }

    /// <summary>
    /// Marks the job failed with the given error code.
    /// </summary>
    public void MarkFailed(string code)
    {
        failed = true;
        ErrorCode = code;
        LogError(Description);
    }

    public void LogSummary(string text)
    {
        LogWriter.LogSummary(text);
    }

    public void LogWarning(string text)
    {
        LogWriter.LogWarning(text);
    }

    public void LogError(string text)
    {
        LogWriter.LogError(text);
    }

    public void SetSubresource(string subresource)
    {
        QueryParameters[subresource] = string.Empty;
    }

    /// <summary>
    /// Sets a query parameter; name and value are sent and signed URL-encoded.
    /// </summary>
    public void SetParameter(string name, string value)
    {
        QueryParameters[StringUtil.UrlEncodeWithOptions(name, true)] = StringUtil.UrlEncodeWithOptions(value, true) ?? string.Empty;
    }

    public void RemoveParameter(string name)
    {
        QueryParameters.Remove(StringUtil.UrlEncodeWithOptions(name, true));
    }

    public void SetHeader(string name, string value)
    {
        headers[name] = value;
    }

    public void RemoveHeader(string name)
    {
        headers.Remove(name);
        signedHeaders.Remove(name);
    }

    /// <summary>
    /// Drops every header set so far, so the next request of the job starts without them.
    /// </summary>
    public void ResetHeaders()
    {
        headers.Clear();
        signedHeaders.Clear();
    }

    /// <summary>
    /// A header that is signed but sent only if the request builder keeps it.
    /// </summary>
    public void SetSignedHeader(string name, string value)
    {
        signedHeaders[name] = value;
    }

    public bool HasHeader(string name)
    {
        return headers.ContainsKey(name);
    }

    /// <summary>
    /// The URL of the job's request: the account's scheme and host, the bucket in the path or in
    /// the host as StringUtil.UsePathStyleAddressing decides, the key, then the query.
    /// </summary>
    public Uri BuildUri(string region = null)
    {
        string host = Account.ResolveHost(region ?? string.Empty);
        string path = "/";
        if (!string.IsNullOrEmpty(BucketName))
        {
            if (StringUtil.UsePathStyleAddressing(Account, host, BucketName, null))
                path += BucketName + (string.IsNullOrEmpty(ObjectKey) ? string.Empty : "/");
            else
                host = BucketName + "." + host;
        }
        path += StringUtil.UrlEncode(ObjectKey ?? string.Empty);
        string query = string.Join("&", QueryParameters.Select(x => x.Value.Length == 0 && !x.Key.Contains('=') ? x.Key : x.Key + "=" + x.Value));
        return new Uri(Account.DefaultScheme + Uri.SchemeDelimiter + host + path + (query.Length > 0 ? "?" + query : string.Empty));
    }

    /// <summary>
    /// Builds and signs the request: date, host, payload hash and session token are set, every
    /// header is signed (SigV4 through RequestSigner2) and the proxy and certificate options of
    /// the account are applied.
    /// </summary>
    protected virtual HttpWebRequest SendRequest(string method, string payloadHash, int? contentLength = default, string region = null)
    {
        Uri uri = BuildUri(region);
        DateTime date = ClockSync.ApplyOffset(DateTime.Now);
        string hash = string.IsNullOrEmpty(payloadHash) ? EmptyPayloadHash : payloadHash;
        SetHeader(ResourceLoader.LookupString(60801), ClockSync.ToLocalUtcString(date));
        SetHeader(ResourceLoader.LookupString(60539), hash);
        if (!string.IsNullOrEmpty(Account.SessionToken))
            SetHeader(ResourceLoader.LookupString(60658), Account.SessionToken);
        SortedDictionary<string, string> signed = new SortedDictionary<string, string>(signedHeaders, StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, string> header in headers)
            signed[header.Key] = header.Value;
        signed[ResourceLoader.LookupString(60425)] = EnumerableExtensions.HostAndPort(uri);
        string region2 = string.IsNullOrEmpty(region) ? Account.PrimaryEndpoint.BucketName : region;
        string authorization = RequestSigner2.BuildSignature(Account, region2, ResourceLoader.LookupString(51768), method, uri, QueryParameters, date, signed, hash);
        HttpWebRequest request = CreateRequest(uri, method, true);
        request.Headers[ResourceLoader.LookupString(60831)] = authorization;
        if (contentLength.HasValue && contentLength.Value >= 0)
            request.ContentLength = contentLength.Value;
        return request;
    }

    /// <summary>
    /// A GET of an absolute URL that accepts the given format.
    /// </summary>
    protected HttpWebRequest CreateGetRequest(Uri uri, string accept, bool withHeaders)
    {
        HttpWebRequest request = CreateRequest(uri, WebRequestMethods.Http.Get, withHeaders);
        request.Accept = accept;
        return request;
    }

    /// <summary>
    /// A request for the URL with the account's proxy and certificate options; with withHeaders
    /// the job's headers are copied onto it.
    /// </summary>
    protected HttpWebRequest CreateRequest(Uri uri, string method, bool withHeaders)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
        request.Method = method;
        request.UserAgent = UiText.UserAgent;
        request.AllowWriteStreamBuffering = false;
        request.Timeout = Timeout.Infinite;
        request.ReadWriteTimeout = 300000;
        ProxyOptions.ConfigureRequest(request, Proxy ?? (Account != null ? Account.ClientOptions : null));
        if (withHeaders)
        {
            foreach (KeyValuePair<string, string> header in headers)
                AddRequestHeader(request, header.Key, header.Value);
        }
        return request;
    }

    private static void AddRequestHeader(HttpWebRequest request, string name, string value)
    {
        if (string.Equals(name, HttpRequestHeader.ContentType.ToString(), StringComparison.OrdinalIgnoreCase) || string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
            request.ContentType = value;
        else
            request.Headers[name] = value;
    }

    /// <summary>
    /// Sends the request; a failed reply comes back as WebException after its error code and
    /// message have been read into ErrorCode and ErrorMessage.
    /// </summary>
    public HttpWebResponse GetResponse(HttpWebRequest request)
    {
        try
        {
            return (HttpWebResponse)request.GetResponse();
        }
        catch (WebException ex)
        {
            ReadError(ex);
            throw;
        }
    }

    /// <summary>
    /// GET: the reply body as text. A positive limit asks for that many bytes only.
    /// </summary>
    public string GetText(int? limit = null, string region = null)
    {
        HttpWebRequest request = SendRequest(WebRequestMethods.Http.Get, null, null, region);
        if (limit.HasValue && limit.Value > 0)
            request.AddRange(0L, limit.Value - 1L);
        return ReadText(request);
    }

    /// <summary>
    /// DELETE, no body; the reply body as text.
    /// </summary>
    public string DeleteText(string region = null)
    {
        return ReadText(SendRequest("DELETE", null, 0, region));
    }

    /// <summary>
    /// PUT with a text body (none when null); the reply body as text.
    /// </summary>
    public string PutText(string body = null, string contentType = null)
    {
        return SendText(WebRequestMethods.Http.Put, body, contentType);
    }

    /// <summary>
    /// POST with a text body (none when null); the reply body as text.
    /// </summary>
    public string SendAndRead(string body, int? limit = null)
    {
        return SendText(WebRequestMethods.Http.Post, body, null);
    }

    private string SendText(string method, string body, string contentType)
    {
        byte[] data = body == null ? new byte[0] : new UTF8Encoding(false).GetBytes(body);
        if (!string.IsNullOrEmpty(contentType))
            SetHeader("Content-Type", contentType);
        HttpWebRequest request = SendRequest(method, HashValue.Compute(4, data).HexString, data.Length, null);
        if (data.Length > 0)
        {
            using (Stream stream = request.GetRequestStream())
                stream.Write(data, 0, data.Length);
        }
        return ReadText(request);
    }

    private string ReadText(HttpWebRequest request)
    {
        using (HttpWebResponse response = GetResponse(request))
        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }

    /// <summary>
    /// Reads a failed reply: the code and message elements of its XML body (named as in the batch
    /// delete's reply), or the HTTP status when the body has none. A clock-skew reply resets ClockSync from the server's date.
    /// The job's own catch and the pool's both read the same failure: its body is read once.
    /// </summary>
    public void ReadError(WebException ex)
    {
        if (ex == lastError)
            return;
        lastError = ex;
        ErrorCode = ex.Status.ToString();
        ErrorMessage = ex.Message;
        HttpWebResponse response = ex.Response as HttpWebResponse;
        if (response == null)
            return;
        ErrorCode = ((int)response.StatusCode).ToString();
        ErrorMessage = response.StatusDescription;
        try
        {
            string body;
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                body = reader.ReadToEnd();
            if (!string.IsNullOrEmpty(body))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(body);
                XmlElement root = document.DocumentElement;
                if (root[ResourceLoader.LookupString(48047)] != null)
                    ErrorCode = root[ResourceLoader.LookupString(48047)].InnerText;
                if (root[ResourceLoader.LookupString(48058)] != null)
                    ErrorMessage = root[ResourceLoader.LookupString(48058)].InnerText;
            }
        }
        catch (XmlException)
        {
        }
        catch (IOException)
        {
        }
        if (ResourceLoader.LookupString(69188) == ErrorCode && !string.IsNullOrEmpty(response.Headers[HttpResponseHeader.Date]))
            ClockSync.SetOffsetFromText(response.Headers[HttpResponseHeader.Date]);
    }

    /// <summary>
    /// Lets one caller at a time start the job; c() lets the next one in.
    /// </summary>
    internal sealed class RunGuard
    {
        private int running;

        public bool TryEnter(Action prepare)
        {
            if (Interlocked.CompareExchange(ref running, 1, 0) != 0)
                return false;
            if (prepare != null)
                prepare();
            return true;
        }

        public void Exit()
        {
            Interlocked.Exchange(ref running, 0);
        }
    }
}
