/*
 * Regex subclass whose pattern comes from ToPattern. ToPattern escapes the input first, so regex
 * metacharacters match literally, then swaps two escaped substrings for resource strings and wraps
 * the result in a resource prefix and suffix.
 */
using System.Text.RegularExpressions;

public class GlobRegex : Regex {
    public GlobRegex(string pattern)
        : base(ToPattern(pattern)) { }

    public GlobRegex(string pattern, RegexOptions options)
        : base(ToPattern(pattern), options) { }

    public static string ToPattern(string pattern) {
        return ResourceLoader.LookupString(40370) + Escape(pattern).Replace(ResourceLoader.LookupString(40335), ResourceLoader.LookupString(36345)).Replace(ResourceLoader.LookupString(36324), ResourceLoader.LookupString(36323)) + ResourceLoader.LookupString(36321);
    }
}
