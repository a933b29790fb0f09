/*
 * Turns command-line words into a FilterGroup of listing rules and leaves the rest for the caller.
 * The constructor makes two passes: the first splits each word at its first '=', rejects a
 * repeated or blank recognized key and reads the flag key at once, and the second turns the stored
 * pairs into FilterRule entries. Because the flag is read in the first pass, it reaches every text
 * rule wherever it appears among the arguments. ParseDate and ParseSize convert values and throw
 * FormatException on bad input, and the date and size bounds are cross-checked before the group is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using cylelin.lib;

internal sealed class FilterArgumentParser
{
    private readonly FilterGroup filter;

    /// <summary>
    /// True when at least one recognized key was accepted, the flag key alone included.
    /// </summary>
    private readonly bool hasExtraKeys;

    /// <summary>
    /// Words without '=' and key=value words with an unrecognized key, in input order, left for the
    /// caller.
    /// </summary>
    private readonly string[] unknownArguments;

    public FilterGroup Filter
    {
        get { return this.filter; }
    }

    public bool HasExtraKeys
    {
        get { return this.hasExtraKeys; }
    }

    public string[] UnknownArguments
    {
        get { return this.unknownArguments; }
    }

    public static string Keyword
    {
        get { return ResourceLoader.LookupString(15447); }
    }

    public FilterArgumentParser(IEnumerable<string> args)
    {
        List<string> list = new List<string>();
        HashSet<string> hashSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        bool flag = false;
        List<KeyValuePair<string, string>> list2 = new List<KeyValuePair<string, string>>();
        IEnumerator<string> enumerator = args.GetEnumerator();

        try
        {
            while (enumerator.MoveNext())
            {
                string current = enumerator.Current;
                // Words equal to this looked-up string are dropped and recorded nowhere.
                if (!(current == ResourceLoader.LookupString(14560)))
                {
                    // Only the first '=' splits, so a value may itself contain '='.
                    int num = current.IndexOf('=');
                    if (num < 0)
                        list.Add(current);
                    else
                    {
                        // Only the key is lowercased, so recognized keys match in any case while
                        // values keep theirs.
                        string text = current.Substring(0, num).ToLowerInvariant();
                        bool known =
                            text == ResourceLoader.LookupString(9892) ||
                            text == ResourceLoader.LookupString(9883) ||
                            text == ResourceLoader.LookupString(9860) ||
                            text == ResourceLoader.LookupString(9596) ||
                            text == ResourceLoader.LookupString(9556) ||
                            text == ResourceLoader.LookupString(9538) ||
                            text == ResourceLoader.LookupString(9482) ||
                            text == ResourceLoader.LookupString(9715) ||
                            text == ResourceLoader.LookupString(9569) ||
                            text == ResourceLoader.LookupString(9478);
                        if (!known)
                            list.Add(current);
                        else
                        {
                            string text2 = current.Substring(num + 1);
                            // Add returns false for a key already seen, so a repeated recognized
                            // key or an empty or whitespace value throws before any rule is built.
                            if (!hashSet.Add(text) || string.IsNullOrWhiteSpace(text2))
                                throw new FormatException(ResourceLoader.LookupString(9720) + text + ResourceLoader.LookupString(9670));
                            if (text == ResourceLoader.LookupString(9569))
                                flag = FilterArgumentParser.ParseFlag(text, text2);
                            else
                                list2.Add(new KeyValuePair<string, string>(text, text2));
                        }
                    }
                }
            }
        }
        finally
        {
            if (enumerator != null)
                enumerator.Dispose();
        }

        List<FilterRule> list3 = new List<FilterRule>();
        DateTime? dateTime = null;
        DateTime? dateTime2 = null;
        long? num3 = null;
        long? num4 = null;
        foreach (KeyValuePair<string, string> keyValuePair in list2)
        {
            string key = keyValuePair.Key;
            string value = keyValuePair.Value;
            if (key == ResourceLoader.LookupString(9892) || key == ResourceLoader.LookupString(9883) ||
                key == ResourceLoader.LookupString(9860) || key == ResourceLoader.LookupString(9596))
            {
                ListingFilterOperation type;
                // The four text keys form a grid: the first two add Contains and the last two
                // DoesNotContain, while the first and third use kind 0 and the other two kind 4.
                if (key == ResourceLoader.LookupString(9860) || key == ResourceLoader.LookupString(9596))
                    type = ListingFilterOperation.DoesNotContain;
                else
                    type = ListingFilterOperation.Contains;
                int kind = (key == ResourceLoader.LookupString(9892) || key == ResourceLoader.LookupString(9860)) ? 0 : 4;
                list3.Add(new FilterRule(type, value, DateTime.MinValue, DateTime.MinValue, new int?(kind), 0L, 0L, flag, false));
            }
            else if (key == ResourceLoader.LookupString(9556) || key == ResourceLoader.LookupString(9478))
            {
                // The parsed date is kept in dateTime or dateTime2 as well as in the rule, for the
                // order check after the loop.
                DateTime dateTime3 = FilterArgumentParser.ParseDate(key, value);
                if (key == ResourceLoader.LookupString(9556))
                    dateTime = new DateTime?(dateTime3);
                else
                    dateTime2 = new DateTime?(dateTime3);
                list3.Add(new FilterRule((key == ResourceLoader.LookupString(9556)) ? ListingFilterOperation.OnOrAfter : ListingFilterOperation.OnOrBefore, string.Empty, dateTime3, dateTime3, null, 0L, 0L, false, false));
            }
            else if (key == ResourceLoader.LookupString(9538))
            {
                list3.Add(new FilterRule(ListingFilterOperation.CategoryEquals, value, DateTime.MinValue, DateTime.MinValue, null, 0L, 0L, false, false));
            }
            else if (key == ResourceLoader.LookupString(9482) || key == ResourceLoader.LookupString(9715))
            {
                // Sizes are kept in num3 or num4 in the same way, for the minimum against maximum
                // check.
                long num5 = FilterArgumentParser.ParseSize(value);
                if (key == ResourceLoader.LookupString(9482))
                    num3 = new long?(num5);
                else
                    num4 = new long?(num5);
                list3.Add(new FilterRule((key == ResourceLoader.LookupString(9482)) ? ListingFilterOperation.SizeAtLeast : ListingFilterOperation.SizeAtMost, string.Empty, DateTime.MinValue, DateTime.MinValue, null, num5, 0L, false, false));
            }
        }

        // Equal bounds pass; only a lower date after the upper one, or a minimum size above the
        // maximum, throws.
        if (dateTime != null && dateTime2 != null && dateTime.Value > dateTime2.Value)
            throw new FormatException(ResourceLoader.LookupString(9668));
        if (num3 != null && num4 != null && num3.Value > num4.Value)
            throw new FormatException(ResourceLoader.LookupString(9602));
        this.filter = new FilterGroup(list3.ToArray(), true, false, 1);
        this.unknownArguments = list.ToArray();
        this.hasExtraKeys = hashSet.Count != 0;
    }

    /// <summary>
    /// The value must equal, ignoring case, the text the converter gives for true or for false;
    /// anything else throws naming the key, and a match is mapped back to a bool through the
    /// converter's string indexer.
    /// </summary>
    public static bool ParseFlag(string key, string value)
    {
        SecondTextConverter yl = SecondTextConverter.Instance;
        if (!string.Equals(value, yl[true], StringComparison.OrdinalIgnoreCase))
        {
            if (!string.Equals(value, yl[false], StringComparison.OrdinalIgnoreCase))
                throw new FormatException(ResourceLoader.LookupString(8844) + key + ResourceLoader.LookupString(8280) + key + ResourceLoader.LookupString(8256));
        }

        return yl[value];
    }

    private static DateTime ParseDate(string key, string value)
    {
        DateTime dateTime;
        // The single exact format is tried first, with the invariant culture and no time-zone
        // adjustment.
        if (DateTime.TryParseExact(value, ResourceLoader.LookupString(22159), CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
        {
            if (!(key == ResourceLoader.LookupString(21874)))
                return dateTime;
            // For this key the time is moved to the end of the day, so a parsed 00:00:00 becomes
            // 23:59:59 on the same date.
            return dateTime.AddHours(23.0).AddMinutes(59.0).AddSeconds(59.0);
        }

        DateTimeOffset dateTimeOffset;
        // The fallback formats treat a value without an offset as UTC and return the UTC time; if
        // none fits, FormatException names the key.
        if (DateTimeOffset.TryParseExact(value, new string[]
        {
            ResourceLoader.LookupString(21862),
            ResourceLoader.LookupString(21825),
            ResourceLoader.LookupString(16905)
        }, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dateTimeOffset))
            return dateTimeOffset.UtcDateTime;
        throw new FormatException(ResourceLoader.LookupString(17134) + key + ResourceLoader.LookupString(17111));
    }

    private static long ParseSize(string value)
    {
        // Leading ASCII digits form the number and everything after them is the unit suffix,
        // compared after upper-casing.
        string text = value.Trim();
        int i;
        for (i = 0; i < text.Length; i++)
        {
            if (text[i] < '0' || text[i] > '9')
                break;
        }

        string a2 = text.Substring(i).ToUpperInvariant();
        long num;
        if (a2 != null)
        {
            if (a2.Length != 0)
            {
                // An empty suffix means a multiplier of 1; an unrecognized one gives 0, which
                // falls through to the exception, so "-5" fails because '-' starts the suffix.
                if (a2 == ResourceLoader.LookupString(16731))
                    num = 1L;
                else if (a2 == ResourceLoader.LookupString(16850))
                    num = 1024L;
                else if (a2 == ResourceLoader.LookupString(16862))
                    num = 1048576L;
                else if (a2 == ResourceLoader.LookupString(16858))
                    num = 1073741824L;
                else
                    num = 0L;
            }
            else
                num = 1L;
        }
        else
            num = 1L;
        long num2 = num;
        if (num2 != 0L)
        {
            long num4;
            // NumberStyles.None accepts plain digits only, so a suffix with no digits in front
            // fails to parse and throws.
            if (long.TryParse(text.Substring(0, i), NumberStyles.None, CultureInfo.InvariantCulture, out num4))
            {
                // The division guards against overflow: with the 1073741824 multiplier the limit
                // is 8589934591, so 8589934592 throws, while 10 with the 1024 suffix gives 10240.
                if (num4 <= long.MaxValue / num2)
                    return num4 * num2;
            }
        }

        throw new FormatException(ResourceLoader.LookupString(16838) + value + ResourceLoader.LookupString(16841));
    }
}
