/*
 * Signs a request with HMAC-SHA256. BuildSignatureBase builds a canonical request from the method,
 * path, query parameters, lowercased headers and payload hash. It hashes that into a string to
 * sign along with the date and a date/region/service scope. It then signs the result with a key
 * from DeriveSigningKey. BuildSignature puts the hex signature into an authorization header with
 * the access key, scope and signed header names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

internal static class RequestSigner2 {
    private static readonly Encoding TextEncoding = Encoding.ASCII;

    /// <summary>
    /// Encoding.ASCII replaces each character outside 7-bit ASCII with '?', so non-ASCII paths,
    /// headers or values reach the MAC as '?' bytes.
    /// </summary>
    private static byte[] ComputeHmac(string stringToSign, byte[] key) {
        using (var hmac = new System.Security.Cryptography.HMACSHA256(key)) {
            return hmac.ComputeHash(TextEncoding.GetBytes(stringToSign));
        }
    }

    /// <summary>
    /// Pairs are joined in the dictionary's own iteration order, and neither key nor value is
    /// escaped here, so callers must pass values in exactly the form they are to be signed.
    /// </summary>
    private static string BuildQueryString(SortedDictionary<string, string> headersToCanonicalize) {
        return string.Join(ResourceLoader.LookupString(42852), headersToCanonicalize.Select(x => x.Key + ResourceLoader.LookupString(42748) + x.Value));
    }

    /// <summary>
    /// Keys are lowercased and then sorted ordinally, so Host and X-Date become host and x-date, in
    /// order of character codes. Two keys that differ only by case collide, and ToDictionary throws
    /// ArgumentException.
    /// </summary>
    private static SortedDictionary<string, string> LowercaseKeys(SortedDictionary<string, string> originalHeadersToSign) {
        return new SortedDictionary<string, string>(
            originalHeadersToSign.ToDictionary(x => x.Key.ToLowerInvariant(), x => x.Value),
            StringComparer.Ordinal); 
    }

    /// <summary>
    /// Every header, including the last, gets key, separator, value and terminator; an empty
    /// dictionary yields an empty string.
    /// </summary>
    private static string BuildCanonicalHeaders(SortedDictionary<string, string> headers) {
        headers = LowercaseKeys(headers);
        return string.Join("", headers.Select(x => x.Key + ResourceLoader.LookupString(42726) + x.Value + ResourceLoader.LookupString(42724)));
    }

    /// <summary>
    /// These are the same lowercased, ordinally sorted keys that BuildCanonicalHeaders emits, so
    /// the declared names match the order in which the headers were hashed.
    /// </summary>
    private static string BuildSignedHeaders(SortedDictionary<string, string> headers) {
        headers = LowercaseKeys(headers);
        return string.Join(ResourceLoader.LookupString(42847), headers.Keys);
    }

    private static string
        BuildCredentialScope(DateTime signingDate, string awsRegion, string serviceName) {
        return ClockSync.FormatUtcStamp(signingDate) + ResourceLoader.LookupString(42827) + awsRegion +
            ResourceLoader.LookupString(42827) + serviceName + ResourceLoader.LookupString(42825);
    }

    private static string BuildAuthorizationHeader(DateTime signingDate, string signature, string accessKey,
        string awsRegion, string service, SortedDictionary<string, string> headersToSign) {
        var authorization = new StringBuilder();
        var date = ClockSync.FormatUtcStamp(signingDate);

        authorization.Append(ResourceLoader.LookupString(55076));
        authorization.Append(ResourceLoader.LookupString(54063) + accessKey + ResourceLoader.LookupString(54035) + date +
            ResourceLoader.LookupString(54035) + awsRegion + ResourceLoader.LookupString(54035) + service +
            ResourceLoader.LookupString(54033));
        authorization.Append(ResourceLoader.LookupString(42811) + BuildSignedHeaders(headersToSign) + ResourceLoader.LookupString(55436));
        authorization.Append(ResourceLoader.LookupString(55189) + signature + ResourceLoader.LookupString(54081));

        return authorization.ToString();
    }

    public static string BuildSignature(AccountBase account, string awsRegion, string service, string httpMethod, Uri endpoint,
        SortedDictionary<string, string> queryParameters, DateTime signingDate, SortedDictionary<string, string> headers, string payloadHash) {
        var signature = RequestSigner2.BuildSignatureBase(account, awsRegion, service, httpMethod, endpoint, queryParameters,
            signingDate, headers, payloadHash);

        return RequestSigner2.BuildAuthorizationHeader(signingDate, signature, account.AccessKey, awsRegion, service, headers);
    }

    public static string BuildSignatureBase(AccountBase account, string awsRegion, string service, string httpMethod, Uri endpoint,
        SortedDictionary<string, string> queryParameters, DateTime signingDate, SortedDictionary<string, string> headers, string payloadHash) {
        var stringToSign = new StringBuilder();
        var fullRequest = new StringBuilder();

        // The canonical request has six parts joined by one separator: method, path, query string,
        // canonical headers, signed header names and payload hash, with no separator after the
        // hash. A null endpoint signs a fixed string in place of the path.
        fullRequest.Append(httpMethod + ResourceLoader.LookupString(54250));
        // Amazon hosts sign the path exactly as it appears in the URI; other hosts decode it first
        // and re-encode it through StringUtil.UrlEncodeWithOptions, so the signed path follows that encoding.
        var uri = (endpoint == null) ? ResourceLoader.LookupString(54150) : account.IsAmazonHost ? endpoint.AbsolutePath : StringUtil.UrlEncodeWithOptions(HttpUtility.UrlDecode(endpoint.AbsolutePath), false);
        fullRequest.Append(uri + ResourceLoader.LookupString(54250));
        fullRequest.Append(RequestSigner2.BuildQueryString(queryParameters) + ResourceLoader.LookupString(54250));
        fullRequest.Append(RequestSigner2.BuildCanonicalHeaders(headers) + ResourceLoader.LookupString(54250));
        fullRequest.Append(RequestSigner2.BuildSignedHeaders(headers) + ResourceLoader.LookupString(54250));
        fullRequest.Append(payloadHash);

        stringToSign.Append(ResourceLoader.LookupString(53836));
        stringToSign.Append(ClockSync.ToLocalUtcString(signingDate) + ResourceLoader.LookupString(54250));
        stringToSign.Append(RequestSigner2.BuildCredentialScope(signingDate, awsRegion, service) + ResourceLoader.LookupString(54250));
        // The final part is the hex digest of the whole canonical request, so a change to any
        // canonical part changes the signature.
        stringToSign.Append(HashValue.FromText(4, fullRequest.ToString()).HexString);

        byte[] dateKey = DeriveSigningKey(signingDate, account.SecretKey, awsRegion, service);
        byte[] finalKey = RequestSigner2.ComputeHmac(stringToSign.ToString(), dateKey);

        return HexCodec.ToHexString(finalKey);
    }

    /// <summary>
    /// Four chained HMAC-SHA256 steps. The first is keyed by a fixed prefix joined to the secret
    /// key and hashes the date stamp. Each later step is keyed by the previous output and hashes
    /// the region, then the service, then a fixed string.
    /// </summary>
    private static byte[] DeriveSigningKey(DateTime signingDate, string awsSecretKey, string awsRegion, string service) {
        var dateStamp = RequestSigner2.ComputeHmac(ClockSync.FormatUtcStamp(signingDate), Encoding.ASCII.GetBytes(ResourceLoader.LookupString(52429) + awsSecretKey));
        var awsRegionStamp = RequestSigner2.ComputeHmac(awsRegion, dateStamp);
        var serviceStamp = RequestSigner2.ComputeHmac(service, awsRegionStamp);

        return RequestSigner2.ComputeHmac(ResourceLoader.LookupString(52406), serviceStamp);
    }
}
