/*
 * Builds credentials for the active ProfileStore profile and runs bucket listing, paged key
 * listing and object setup jobs. ApiRequestFactory either MACs a timestamp, action and resource,
 * or builds a presigned query string whose parameters RequestSigner2.BuildSignatureBase signs
 * before the signature is appended. Each JobBase command checks IsCancelled, sets or removes
 * parameters and headers, fetches or puts text, then logs a summary. The listing commands keep
 * following markers or cursors until the server reports no more data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class ApiRequestFactory {

    /// <summary>
    /// Keys the HMAC with the active profile's secret and signs whole Unix seconds, action and
    /// resource. It Base64-encodes the MAC and escapes it with Uri.EscapeDataString for use in a
    /// URL. The same seconds string goes into both the message and the result.
    /// </summary>
    public static string BuildAuthorization(string action, string resource, DateTime time) {
        var hmac = System.Security.Cryptography.HMAC.Create();
        string
        sign = null,
        message = null, signature = null;
        double convertToUnixTimestamp = 0;

        hmac.Key = Encoding.ASCII.GetBytes(ProfileStore.ActiveItem.SecretKey);

        // The long cast drops fractions, so one day and 1.9 seconds after the epoch gives 86400
        // and sign becomes "86400".
        convertToUnixTimestamp = ToUnixTimestamp(time);

        sign = convertToUnixTimestamp.ToString();

        message = ResourceLoader.LookupString(42722) + sign + ResourceLoader.LookupString(42733) + action + ResourceLoader.LookupString(42691) + resource;

        signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(message)));

        return string.Format(ResourceLoader.LookupString(42644), ProfileStore.ActiveItem.AccessKey, sign, Uri.EscapeDataString(signature));
    }

        public static string BuildRequestUrl(string region, string bucketName, string objectKey, int expires, string hostName) {
            var sendGetSigned = ProfileStore.ActiveItem;

            DateTime time = DateTime.Now;

            var payloadHash = ResourceLoader.LookupString(42271);

            // A host name not starting with bucket name plus separator means path style: the host
            // is the resolved regional host and the resource is bucket, separator, key. Otherwise
            // the bucket is prefixed to the host and the resource is just the key.
            bool pathStyle = !hostName.StartsWith(bucketName + ResourceLoader.LookupString(42252));

            var endpointHostname = pathStyle ? sendGetSigned.ResolveHost(region) : bucketName + ResourceLoader.LookupString(42252) + sendGetSigned.ResolveHost(region);

            var headers = new SortedDictionary<string, string> {
                { ResourceLoader.LookupString(42250), endpointHostname }
            };

            // These entries are signed as the query string and then emitted as the URL parameters,
            // so their values must not change between signing and output.
            var xAmzHeaders = new SortedDictionary<string, string> {
                { ResourceLoader.LookupString(42487), ResourceLoader.LookupString(42471) },
                { ResourceLoader.LookupString(42452), string.Format( ResourceLoader.LookupString(42437), sendGetSigned.AccessKey, ClockSync.FormatUtcStamp(time), region ) },
                { ResourceLoader.LookupString(42397), ClockSync.ToLocalUtcString( time ) },
                { ResourceLoader.LookupString(42368), expires.ToString() },
                { ResourceLoader.LookupString(53818), ResourceLoader.LookupString(42250) }
            };

            // Added only when present, and escaped before signing because BuildQueryString signs
            // values exactly as stored.
            if (!string.IsNullOrEmpty(sendGetSigned.SessionToken)) {
                xAmzHeaders.Add(ResourceLoader.LookupString(52273), Uri.EscapeDataString(sendGetSigned.SessionToken));
            }

            var resource = pathStyle ? bucketName + ResourceLoader.LookupString(51800) + objectKey : objectKey;

            Uri uri = new Uri(Uri.UriSchemeHttps + Uri.SchemeDelimiter + endpointHostname + ResourceLoader.LookupString(51800) + resource);

            string signedHeader = RequestSigner2.BuildSignatureBase(sendGetSigned, region, ResourceLoader.LookupString(51768), ResourceLoader.LookupString(51730), uri, xAmzHeaders, time,
                    headers, payloadHash);

            // Added only after signing, so the signature travels in the URL but is not covered by
            // itself.
            xAmzHeaders.Add(ResourceLoader.LookupString(51717), signedHeader);

            return ResourceLoader.LookupString(51279) + string.Join(ResourceLoader.LookupString(51273), xAmzHeaders.Select(x => x.Key + ResourceLoader.LookupString(50993) + x.Value));
        }

    private static double ToUnixTimestamp(DateTime date) {
        return (long)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
    }
}
/// <summary>
/// Lists buckets, either in one marker-paged pass or once per configured endpoint with the results
/// concatenated; Result keeps the combined entries and the owner from the last page.
/// </summary>
internal sealed class ListFetchCommand : JobBase { public PageResult Result { get { return result; } private set { result = value; } } protected override string Label() { return ResourceLoader.LookupString(59877); }
    public override void Execute() { if (IsCancelled) return;
        Begin();
        Result = UsePerEndpointListing ? FetchPerEndpoint() : FetchAll();
        if (IsCancelled) return;
        LogSummary(string.Format(ResourceLoader.LookupString(59507), Result.Buckets.Length));
    }
    /// <summary>
    /// True only for a CompatibleProvider with multiple endpoints, a regional endpoint on its inner
    /// account and transfer acceleration on; anything else uses a single listing.
    /// </summary>
    private bool UsePerEndpointListing { get { var provider = Account as CompatibleProvider; if (provider != null) { if (Account.HasMultipleEndpoints) { if (provider.account.HasRegionalEndpoint) { return Account.UseTransferAcceleration; } } } return false; } }

    /// <summary>
    /// Cancellation between endpoints discards entries gathered so far and returns an empty result.
    /// </summary>
    private PageResult FetchPerEndpoint() { Endpoint lastEndpoint = new Endpoint(); CacheKey[] endpoints = Account.Endpoints; int index = 0;
        var entries = new List<MatchedEntry>();
        for (; index < endpoints.Length; index++) {
            if (IsCancelled) return new PageResult();
            CacheKey endpoint = endpoints[index]; LogWarning(ResourceLoader.LookupString(59455) + endpoint.ObjectKey + ResourceLoader.LookupString(59417) + endpoint.BucketName + ResourceLoader.LookupString(59396));
            PageResult page = FetchAll(endpoint.BucketName); entries.AddRange(page.Buckets); lastEndpoint = page.Owner;
        }

        return new PageResult { Owner = lastEndpoint, Buckets = entries.ToArray() };
    }

    private PageResult FetchAll(string bucketName = null) {
        // Clearing both parameters first keeps a marker left from an earlier endpoint or run from
        // making the first request start mid-list.
        RemoveParameter(ResourceLoader.LookupString(57885)); RemoveParameter(ResourceLoader.LookupString(58097));

        if (!(Account is CompatibleProvider)) { SetParameter(ResourceLoader.LookupString(58097), ResourceLoader.LookupString(58085)); }

        var entries = new List<MatchedEntry>();
        var seen = new HashSet<string>(StringComparer.Ordinal);
        var lastEndpoint = new Endpoint();

        while (true) {
            if (IsCancelled) return new PageResult();

            PageResult page = PageResult.Parse(GetText(null, bucketName));

            entries.AddRange(page.Buckets); lastEndpoint = page.Owner;
            if (string.IsNullOrEmpty(page.NextMarker)) break;
            // A repeated marker would make the loop request the same page forever, so its second
            // occurrence throws instead.
            if (!seen.Add(page.NextMarker)) throw new System.IO.InvalidDataException(ResourceLoader.LookupString(58063));
            SetParameter(ResourceLoader.LookupString(57885), page.NextMarker);
        }

        return new PageResult { Owner = lastEndpoint, Buckets = entries.ToArray() };
    }

    private PageResult result = new PageResult();
}
internal sealed class PagedFetchCommand : JobBase {
    public EventHandler<ConnectionEventArgs> PageLoaded;
    private string nextCursor, queryName, scope;
    private bool cursorMissing;
    public string NextCursor { get { return nextCursor; } set { nextCursor = value; } }
    public string QueryName { get { return queryName; } set { queryName = value; } }
    public string Scope { get { return scope; } private set { scope = value; } }
    /// <summary>
    /// Zero or negative values select the defaults (1000, int.MaxValue) rather than an empty fetch.
    /// </summary>
    public int PageSize { set { pageSize = value > 0 ? value : 1000; } }
    public int MaxPages { set { maxPages = value > 0 ? value : int.MaxValue; } }
    private bool CursorMissing { set { cursorMissing = value; } }

    protected override string Label() { return ResourceLoader.LookupString(42728) + BucketName + ResourceLoader.LookupString(42689) + QueryName; }

    private int pageSize = 1000, maxPages = int.MaxValue;

    public PagedFetchCommand(string name) {
        BucketName = name;
    }

    public PagedFetchCommand(string name, string queryName) {
        BucketName = name; QueryName = queryName;
    }

    public PagedFetchCommand(string name, string queryName, string scope) {
        pageSize = 1000; maxPages = int.MaxValue; BucketName = name;

        QueryName = queryName;
        Scope = scope;

        if (!string.IsNullOrEmpty(Scope)) QueryName = StringUtil.AppendSlash(QueryName);
    }

    public override void Execute() {
        if (IsCancelled) return;
        int page = 0; FetchState state = new FetchState();

        // The cursor parameter's name depends on the previous page's UsesContinuation, so the
        // first request uses a fresh FetchState's default. With no cursor held, the parameter is
        // removed and the listing starts from the beginning. After parsing, NextCursor is cleared
        // and refilled only for a truncated page, from the returned cursor or else from the last
        // item's key.
        do { LogSummary(string.Format(ResourceLoader.LookupString(42703), BucketName, QueryName, ++page)); SetParameter(ResourceLoader.LookupString(42337), pageSize.ToString()); SetParameter(ResourceLoader.LookupString(42342), QueryName); if (string.IsNullOrEmpty(NextCursor)) RemoveParameter(state.UsesContinuation ? ResourceLoader.LookupString(42321) : ResourceLoader.LookupString(42326)); else SetParameter(state.UsesContinuation ? ResourceLoader.LookupString(42321) : ResourceLoader.LookupString(42326), NextCursor); if (!string.IsNullOrEmpty(Scope)) SetParameter(ResourceLoader.LookupString(42316), Scope); else RemoveParameter(ResourceLoader.LookupString(42316)); state = FetchState.Parse(GetText(-1, null)); CursorMissing = string.IsNullOrEmpty(NextCursor); NextCursor = null; if (state.IsTruncated) { NextCursor = state.Cursor; if (string.IsNullOrEmpty(NextCursor)) { if (state.Items.Any()) { NextCursor = state.Items.Last().Key; } } }

            if (!IsStopping) { EventHandler<ConnectionEventArgs> handler = PageLoaded; if (handler != null) handler(this, new ConnectionEventArgs(this, state)); }

            // With maxPages 3 and every page truncated, three requests are made and NextCursor is
            // left holding the position for a fourth.
            if (!state.IsTruncated) break;
        } while (!IsStopping && page < maxPages);

        LogSummary(ResourceLoader.LookupString(42290) + BucketName + ResourceLoader.LookupString(42257) + QueryName);
    }
}
/// <summary>
/// Records the bucket and key in RegionCache and sets lock and ownership headers before PutText,
/// which sends a body only when the account reports the endpoint changed; follow-up tasks are
/// queued afterwards.
/// </summary>
internal sealed class ObjectSyncCommand : JobBase {
    private readonly string targetKey;
    private readonly TaskOptions options;

    protected override string Label() { return ResourceLoader.LookupString(42401) + BucketName + ResourceLoader.LookupString(42111) + targetKey; }

    public override void Execute() {
        if (IsCancelled) return;
        Begin(); RegionCache.Instance.Store(Account, BucketName, targetKey);
        if (options.ObjectLock.LockEnabled) SetHeader(ResourceLoader.LookupString(42058), ResourceLoader.LookupString(55760));
        if (!options.SkipOwnershipHeader) SetHeader(ResourceLoader.LookupString(55739), LevelTable.Instance[2]);
        if (Account.IsEndpointChanged(targetKey)) PutText(CreateBucketBody.Build(targetKey));else PutText(null);
        LogSummary(ResourceLoader.LookupString(55416) + BucketName + ResourceLoader.LookupString(55389) + targetKey);
        // Queued only after PutText returns without throwing; the retention upload also needs
        // object lock enabled and a default retention.
        if (!options.SkipFollowUpDelete) WorkerPool.TryExecute(new DeleteTask(BucketName));
        if (options.ObjectLock.LockEnabled) { if (options.ObjectLock.HasDefaultRetention) { WorkerPool.TryExecute(new UploadRequest(BucketName, options.ObjectLock)); } }
    }
}
