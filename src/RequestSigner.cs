/*
 * Produces a signed credential string: a canonical text is hashed with HMAC-SHA1 keyed by the
 * account's secret key and combined with the access key. The canonical text joins the method, two
 * named header values, prefixed headers with lowercased keys, and a resource path. That path is
 * built from an optional host suffix, the bucket segment, the encoded object key and allowlisted
 * query parameters. Any change to order or content changes the signature.
 */
using System;
using System.Linq;

internal static class RequestSigner
{
    private static System.Collections.Generic.SortedDictionary<string, string> LowercaseKeys(System.Collections.Generic.SortedDictionary<string, string> source)
    {
        // Keys are lowercased and re-sorted ordinally. Two keys differing only in case make
        // ToDictionary throw ArgumentException.
        return new System.Collections.Generic.SortedDictionary<string, string>(source.ToDictionary(entry => entry.Key.ToLowerInvariant(), entry => entry.Value), StringComparer.Ordinal);
    }

    public static string BuildSignedRequest(AccountBase account, string bucketSegment, string objectKey, string method, System.Collections.Generic.SortedDictionary<string, string> headers, System.Collections.Generic.SortedDictionary<string, string> query)
    {
        // Only headers whose lowercased key starts with the looked-up prefix are kept, in ordinal
        // key order, each rendered as key, separator, value and terminator.
        var bucketName = LowercaseKeys(headers).Where(entry => entry.Key.StartsWith(ResourceLoader.LookupString(52135))).Select(entry => entry.Key + ResourceLoader.LookupString(52103) + entry.Value + ResourceLoader.LookupString(52101));
        // A null separator concatenates directly; with no matching headers the result is empty.
        var stringToSign = string.Join(null, bucketName);
        var systemTextStringBuilder1 = new System.Text.StringBuilder();
        if (account is CompatibleProvider)
        {
            string bucketName1 = (account as CompatibleProvider).CompatibleHost;
            // Only text after the marker's first position counts, and only when that position is
            // above 0. A marker at index 4 yields the substring from index 5, while a marker at
            // the start or an absent marker adds nothing.
            var num1 = bucketName1.IndexOf(ResourceLoader.LookupString(43065));
            string bucket = null;
            if (num1 > 0)
            {
                bucket = bucketName1.Substring(num1 + 1);
            }
            if (!string.IsNullOrEmpty(bucket))
            {
                systemTextStringBuilder1.AppendFormat(ResourceLoader.LookupString(43015), bucket);
            }
        }
        if (!string.IsNullOrEmpty(bucketSegment))
        {
            systemTextStringBuilder1.AppendFormat(ResourceLoader.LookupString(43015), bucketSegment);
        }
        // The object key is always appended URL-encoded, even when empty, whereas a null or empty
        // bucket segment is skipped.
        systemTextStringBuilder1.AppendFormat(ResourceLoader.LookupString(43015), StringUtil.UrlEncode(objectKey));

        var str1 = new System.Text.StringBuilder();

        string[] systemStringArray = {
            ResourceLoader.LookupString(43008), ResourceLoader.LookupString(43020), ResourceLoader.LookupString(43253), ResourceLoader.LookupString(43261), ResourceLoader.LookupString(43246), ResourceLoader.LookupString(41285), ResourceLoader.LookupString(41279), ResourceLoader.LookupString(41248), ResourceLoader.LookupString(41235), ResourceLoader.LookupString(41243), ResourceLoader.LookupString(41405), ResourceLoader.LookupString(41381), ResourceLoader.LookupString(41387), ResourceLoader.LookupString(41374), ResourceLoader.LookupString(41351), ResourceLoader.LookupString(41359), ResourceLoader.LookupString(41078), ResourceLoader.LookupString(41084), ResourceLoader.LookupString(41060), ResourceLoader.LookupString(41057), ResourceLoader.LookupString(41065), ResourceLoader.LookupString(41053), ResourceLoader.LookupString(41024), ResourceLoader.LookupString(56426), ResourceLoader.LookupString(56400), ResourceLoader.LookupString(56222), ResourceLoader.LookupString(56197), ResourceLoader.LookupString(55890), ResourceLoader.LookupString(55592)
        };

        foreach (var key in query.Keys)
        {
            // Only allowlisted keys enter the path, compared case-sensitively; the first kept key
            // gets '?' and later ones '&'.
            if (systemStringArray.Contains(key))
            {
                str1.AppendFormat(ResourceLoader.LookupString(55788), 
                    str1.Length > 0 ? '&' : '?', key
                    );
                // A null or empty value leaves the key alone with no value part.
                if (!string.IsNullOrEmpty(query[key]))
                {
                    str1.AppendFormat(ResourceLoader.LookupString(55767), query[key]);
                }
            }
        }

        systemTextStringBuilder1.Append(str1);

        var str2 = null as string;
        var str3 = null as string;
        // These look in the original headers, not the lowercased copy; a missing key stays null,
        // which AppendFormat renders as empty while keeping its slot.
        if (headers.ContainsKey(ResourceLoader.LookupString(55537)))
        {
            str2 = headers[ResourceLoader.LookupString(55537)];
        }
        if (headers.ContainsKey(ResourceLoader.LookupString(55522)))
        {
            str3 = headers[ResourceLoader.LookupString(55522)];
        }

        var systemTextStringBuilder2 = new System.Text.StringBuilder();

        systemTextStringBuilder2.AppendFormat(ResourceLoader.LookupString(55441), method);
        systemTextStringBuilder2.AppendFormat(ResourceLoader.LookupString(55441), str3);
        systemTextStringBuilder2.AppendFormat(ResourceLoader.LookupString(55441), str2);
        systemTextStringBuilder2.Append(ResourceLoader.LookupString(55450));
        // Leading and trailing newlines are trimmed from the joined headers before formatting.
        systemTextStringBuilder2.AppendFormat(ResourceLoader.LookupString(55441), stringToSign.Trim('\n'));
        systemTextStringBuilder2.Append(systemTextStringBuilder1);

        var systemTextUTF8Encoding = new System.Text.UTF8Encoding();
        using (var hmacsha1 = new System.Security.Cryptography.HMACSHA1(systemTextUTF8Encoding.GetBytes(account.SecretKey)))
        {
            // The 20-byte SHA-1 digest becomes a 28-character Base64 string.
            var str4 = System.Convert.ToBase64String(hmacsha1.ComputeHash(systemTextUTF8Encoding.GetBytes(systemTextStringBuilder2.ToString().ToCharArray())));
            var autStr = ResourceLoader.LookupString(55448) + account.AccessKey + ResourceLoader.LookupString(52674) + str4;
            return autStr;
        }
    }
}
