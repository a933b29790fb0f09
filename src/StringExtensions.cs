/// <summary>
/// Gives string helpers for splitting, filtering characters, case-insensitive comparison and
/// lenient parsing. The split helpers all funnel into two methods that drop empty pieces and then
/// trim the rest by default. The parsers return a fallback or null instead of throwing, and
/// XmlExtensions relies on this for attribute values.
/// </summary>
internal static class StringExtensions
{
    public static bool 
    ContainsAny(this string text, string[] values)
    {
        // Each value is checked as an ordinal substring; an empty values array gives false.
        return global::System.Linq.Enumerable.Any(values, (string value) => text.Contains(value));
    }
    public static string[] 
    SplitLines(this string text)
    {
        // Splitting on both CR and LF with empties removed means CRLF line ends leave no blank
        // lines between lines.
        return text.SplitTrimmed(new char[] { '\r', '\n' });
    }
    public static string[]
    SplitWords(this string text)
    {
        // Runs of several spaces give no empty words because empty pieces are removed.
        return text.SplitBy(' ');
    }
    public static string[]
    SplitCommas(this string text)
    {
        return text.SplitBy(',');
    }
    public static string[]
    SplitColons(this string text)
    {
        return text.SplitBy(':');
    }
    public static string[]
    SplitSemicolons(this string text)
    {
        return text.SplitBy(';');
    }
    public static string[]
    SplitTrimmed(this string text, char[] separators, bool trim = true)
    {
        // Empty pieces are removed before trimming, so a piece made only of spaces survives as an
        // empty string: " a,  ,b" split on commas gives "a", "" and "b".
        return global::System.Linq.Enumerable.ToArray
        (
            global::System.Linq.Enumerable.Select
            (
                text.Split(separators, global::System.StringSplitOptions.RemoveEmptyEntries)
                , 
                part => trim == false ? part : part.Trim()
            )
        );
    }
    public static string[]
    SplitBy(this string text, char separator)
    {
        return text.SplitTrimmed(new char[] { separator });
    }
    public static string[]
    SplitByAny(this string text, string[] separators, bool trim = true)
    {
        // This follows the same rules as SplitTrimmed, but with string separators.
        return global::System.Linq.Enumerable.ToArray
        (
            global::System.Linq.Enumerable.Select
            (
                text.Split(separators, global::System.StringSplitOptions.RemoveEmptyEntries)
                , 
                part => trim == false ? part : part.Trim()
            )
        );
    }
    public static string[]
    SplitByString(this string text, string separator)
    {
        return text.SplitByAny(new string[] { separator });
    }
    public static string 
    RemoveSymbols(this string text)
    {
        // Keeps letters, digits, space and a fixed set of punctuation, and drops everything else,
        // such as tabs, quotes and underscores. Example: "a_b\t(c)" gives "ab(c)". Letters are
        // tested by Unicode category, so accented letters stay.
        var chars = 
        global::System.Linq.Enumerable.ToArray
        (
            global::System.Linq.Enumerable.Where
            (
                text
                , 
                symbol => 
                char.IsLetterOrDigit(symbol) == true 
                || 
                symbol == '@' 
                || 
                symbol == '(' 
                || 
                symbol == ')' 
                || 
                symbol == '>' 
                || 
                symbol == '<' 
                || 
                symbol == '$' 
                || 
                symbol == '=' 
                || 
                symbol == ':' 
                || 
                symbol == ',' 
                || 
                symbol == '.' 
                || 
                symbol == '-' 
                || 
                symbol == '*' 
                || 
                symbol == '/' 
                || 
                symbol == ' '
            )
        );
        return new string(chars);
    }
    public static string
    Capitalize(this string text)
    {
        // Only the first character is uppercased, using the current culture; an empty string
        // throws because text[0] is out of range.
        return 
        char.ToUpper(text[0]).ToString() 
        + 
        text.Substring(1);
    }
    public static bool
    EqualsIgnoreCase(this string text, string other)
    {
        // The comparison is ordinal and ignores case; two nulls count as equal.
        return string.Equals
        (
            text
            , 
            other
            , 
            global::System.StringComparison.OrdinalIgnoreCase
        );
    }
    public static bool
    StartsWithIgnoreCase(this string text, string prefix)
    {
        return text.StartsWith(prefix, global::System.StringComparison.OrdinalIgnoreCase);
    }
    public static int
    ToIntOrDefault(this string text, int defaultValue = 0)
    {
        int result = default(int);
        // Integer style with the invariant culture allows surrounding whitespace and a leading
        // sign but no group separators, so "1,000", null and out-of-range text all give
        // defaultValue.
        if 
        (
            int.TryParse
            (
                text
                , 
                global::System.Globalization.NumberStyles.Integer
                , 
                global::System.Globalization.CultureInfo.InvariantCulture
                , 
                out result
            ) 
            == 
            false
        )
        {
            return defaultValue;
        }
        return result;
    }
    public static long
    ToLongOrDefault(this string text, long defaultValue = 0)
    {
        long result = default(long);
        // These are the same rules as the int parse but with long range, so "3000000000" parses
        // here but falls back in ToIntOrDefault.
        if 
        (
            long.TryParse
            (
                text
                , 
                global::System.Globalization.NumberStyles.Integer
                , 
                global::System.Globalization.CultureInfo.InvariantCulture
                , 
                out result
            ) 
            == 
            false
        )
        {
            return defaultValue;
        }
        return result;
    }
    public static global::System.DateTime?
    ToUtcDateOrNull(this string text)
    {
        if (global::System.String.IsNullOrEmpty(text) == true)
        {
            return null;
        }
        var result = default(global::System.DateTime);
        // RoundtripKind keeps the kind the text implies: a trailing Z gives UTC, an offset gives a
        // local time, and no zone gives Unspecified, which ToUniversalTime then treats as local.
        if 
        (
            global::System.DateTime.TryParse
            (
                text
                , 
                    global::System.Globalization.CultureInfo.
                    InvariantCulture
                , 
                    global::System.Globalization.DateTimeStyles.
                    RoundtripKind
                , 
                out result
            ) 
            == 
            false
        )
        {
            return null;
        }
        return result.ToUniversalTime();
    }
}
