/*
 * Base for jobs that POST a JSON body to a URL, with the token in a header after a resource
 * prefix, and hand the reply text to a callback. Subclasses call CreateRequest first, which writes
 * the body. They then call HandleResponse, which reads the normal or the error response and routes
 * it to the success or error handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

internal abstract class RemoteJsonJob : JobBase
{
    protected int statusIndex;
    protected readonly bool encodeValues;
    public string resultValue;
    protected override string Label()
    {
        // The label ends with the status text that statusIndex picks from StatusLookup.
        return ResourceLoader.LookupString(73723) + StatusLookup.Instance[statusIndex];
    }
    protected WebRequest CreateRequest(string url, string token, string body)
    {
        WebRequest webRequest = WebRequest.Create(url);
        try
        {
            // A failure while configuring the proxy is ignored, and the request is still sent.
            ProxyOptions.ConfigureRequest((HttpWebRequest)webRequest, null, true);
        }
        catch
        {
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        webRequest.Method = ResourceLoader.LookupString(71248);
        webRequest.ContentType = ResourceLoader.LookupString(71257);
        webRequest.Headers.Add(ResourceLoader.LookupString(71325), ResourceLoader.LookupString(71311) + token);
        // The length must be set before GetRequestStream, since the body is written right after
        // the stream opens.
        webRequest.ContentLength = bytes.Length;
        using (Stream stream = webRequest.GetRequestStream())
        {
            stream.Write(bytes, 0, bytes.Length);
        }
        return webRequest;
    }
    protected void HandleResponse(WebRequest request, Action<string> onSuccess, Action<string> onError)
    {
        try
        {
            using (WebResponse response = request.GetResponse())
            {
                onSuccess(ReadBody(response));
            }
        }
        catch (WebException ex)
        {
            // Only errors that carry an HTTP response reach onError. The WebException is rethrown
            // afterwards unless onError throws first, and the response is disposed either way.
            if (ex.Response != null)
            {
                WebResponse webResponse = ex.Response;
                try
                {
                    onError(ReadBody(ex.Response));
                }
                finally
                {
                    if (webResponse != null)
                    {
                        ((IDisposable)webResponse).Dispose();
                    }
                }
            }
            throw;
        }
    }
    protected static string ToJson(Dictionary<string, object> values)
    {
        return new JavaScriptSerializer().Serialize(values);
    }
    private static string ReadBody(WebResponse response)
    {
        using (Stream stream = response.GetResponseStream())
        {
            return new StreamReader(stream).ReadToEnd();
        }
    }
}
