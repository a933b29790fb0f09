/*
 * Reports a value as sensitive when either of two compiled resource-loaded regexes matches
 * anywhere in it. The second regex runs only if the first fails.
 */
using System.Text.RegularExpressions;

public static class SensitiveDataDetector {
    public static bool IsSensitiveValue(string value) {
        return unsupported.IsMatch(value) || unsupported2.IsMatch(value);
    }

    private static readonly Regex unsupported = new Regex(ResourceLoader.LookupString(38959),
        RegexOptions.Compiled);
    private static readonly Regex unsupported2 = new Regex(ResourceLoader.LookupString(39053),
        RegexOptions.Compiled);
}
