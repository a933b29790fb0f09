/*
 * Holds one immutable test against a file's name, path, date, time, size or category. Kind picks
 * which input is examined and which comparison block of Matches runs. Operation picks the
 * comparison. The constructor normalises value, dates and flags to suit that kind once, and it
 * builds the glob regex for pattern operations, so Matches only compares. Describe and
 * GetOperationLabel turn the same fields into display text through ResourceLoader.
 */
using System;
using System.Text.RegularExpressions;
using cylelin.lib;

/// <summary>
/// A single listing filter rule that tests a name, date, time, size or category.
/// </summary>
internal sealed class FilterRule
{
    /// <summary>
    /// This is built only for MatchesPattern and DoesNotMatchPattern, which are the only operations
    /// that read it.
    /// </summary>
    private readonly GlobRegex regex;
    private readonly ListingFilterOperation operation;
    private readonly string value;
    private readonly DateTime fromDate;
    private readonly DateTime toDate;
    private readonly bool caseSensitive;
    private readonly bool useLocalTime;
    private readonly long sizeFrom;
    private readonly long sizeTo;
    /// <summary>
    /// The kind values used here are 0 for name, 1 for date, 2 for category, 3 for size, 4 for full
    /// path, 5 for time and 6 for alternate name. The property names IsSizeTarget and
    /// IsCategoryTarget test 2 and 3 respectively.
    /// </summary>
    private readonly int kind;

    public ListingFilterOperation Operation2
    {
        get { return operation; }
    }

    public string Value2
    {
        get { return value; }
    }

    public DateTime FromDate2
    {
        get { return fromDate; }
    }

    public DateTime ToDate2
    {
        get { return toDate; }
    }

    /// <summary>
    /// This is true for the four date operations (OnDate, OnOrBefore, OnOrAfter, Between), which
    /// send Matches into its date branch.
    /// </summary>
    public bool UsesText
    {
        get { return IsTextOperation(Operation2); }
    }

    public bool IsTimeTarget
    {
        get { return Kind == 5; }
    }

    public bool IsNameTarget
    {
        get { return Kind == 0 || Kind == 4 || Kind == 6; }
    }

    public bool IsCaseSensitive2
    {
        get { return caseSensitive; }
    }

    public bool UseLocalTime
    {
        get { return useLocalTime; }
    }

    public bool IsSizeTarget
    {
        get { return Kind == 2; }
    }

    public bool IsCategoryTarget
    {
        get { return Kind == 3; }
    }

    public long SizeFrom
    {
        get { return sizeFrom; }
    }

    public long SizeTo
    {
        get { return sizeTo; }
    }

    public int Kind
    {
        get { return kind; }
    }

    public FilterRule(ListingFilterOperation operation, string value, DateTime fromDate, DateTime toDate, int? kind = null, long sizeFrom = 0L, long sizeTo = 0L, bool caseSensitive = false, bool useLocalTime = false)
    {
        this.operation = operation;
        // An explicit kind overrides the one derived from the operation. This lets name operations
        // target full paths (4) or alternate names (6).
        this.kind = kind.HasValue ? kind.Value : GetTargetKind(operation);

        // Kind 2 values are trimmed because Matches compares them against a trimmed category. A
        // null value becomes an empty string.
        var text = IsSizeTarget ? value?.Trim() : value;
        this.value = text ?? string.Empty;

        // Kind 5 keeps the time of day down to whole seconds. Every other kind keeps only the day,
        // so Matches compares at day granularity.
        this.fromDate = IsTimeTarget ? TruncateToSeconds(fromDate) : fromDate.Date;
        this.toDate = IsTimeTarget ? TruncateToSeconds(toDate) : toDate.Date;

        // Case sensitivity is dropped for non-name kinds, and local time is dropped for non-time
        // kinds. Describe and Matches can therefore test these flags without rechecking the kind.
        this.caseSensitive = IsNameTarget & caseSensitive;
        this.useLocalTime = IsTimeTarget & useLocalTime;
        this.sizeFrom = sizeFrom;
        this.sizeTo = sizeTo;

        if (Operation2 == ListingFilterOperation.MatchesPattern || Operation2 == ListingFilterOperation.DoesNotMatchPattern)
        {
            regex = new GlobRegex(Value2, RegexOptions.CultureInvariant | (IsCaseSensitive2 ? RegexOptions.None : RegexOptions.IgnoreCase));
        }
    }

    private static DateTime TruncateToSeconds(DateTime time)
    {
        // This removes sub-second ticks. For example, 12,345,678 ticks minus (12,345,678 %
        // 10,000,000) gives 10,000,000, which is exactly one second. The result is built from
        // ticks alone, so its DateTimeKind is Unspecified.
        return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond);
    }

    public static bool IsTextOperation(ListingFilterOperation operation)
    {
        switch (operation)
        {
            case ListingFilterOperation.OnDate:
            case ListingFilterOperation.OnOrBefore:
            case ListingFilterOperation.OnOrAfter:
            case ListingFilterOperation.Between:
                return true;
            default:
                return false;
        }
    }

    public static int GetTargetKind(ListingFilterOperation operation)
    {
        if (IsTextOperation(operation))
        {
            // Date operations are checked first and map to kind 1. Any operation not listed below,
            // such as the text and pattern ones, falls to kind 0.
            return 1;
        }

        switch (operation)
        {
            case ListingFilterOperation.TimeEquals:
            case ListingFilterOperation.TimeOnOrBefore:
            case ListingFilterOperation.TimeOnOrAfter:
            case ListingFilterOperation.TimeBetween:
                return 5;
            case ListingFilterOperation.SizeEquals:
            case ListingFilterOperation.SizeAtLeast:
            case ListingFilterOperation.SizeAtMost:
            case ListingFilterOperation.SizeBetween:
                // Size operations map to kind 3, which Matches handles with the size comparisons.
                return 3;
            case ListingFilterOperation.CategoryEquals:
            case ListingFilterOperation.CategoryDoesNotEqual:
                return 2;
            default:
                return 0;
        }
    }

    public static string GetOperationLabel(ListingFilterOperation operation)
    {
        // Several operations share one resource string. For example, Equals, CategoryEquals and
        // SizeEquals all use 27178, and every Between variant uses 26753.
        switch (operation)
        {
            case ListingFilterOperation.MatchesPattern:
                return ResourceLoader.LookupString(27203);
            case ListingFilterOperation.DoesNotMatchPattern:
                return ResourceLoader.LookupString(27187);
            case ListingFilterOperation.Equals:
                return ResourceLoader.LookupString(27178);
            case ListingFilterOperation.DoesNotEqual:
                return ResourceLoader.LookupString(26636);
            case ListingFilterOperation.Contains:
                return ResourceLoader.LookupString(26872);
            case ListingFilterOperation.DoesNotContain:
                return ResourceLoader.LookupString(26859);
            case ListingFilterOperation.StartsWith:
                return ResourceLoader.LookupString(26830);
            case ListingFilterOperation.EndsWith:
                return ResourceLoader.LookupString(26802);
            case ListingFilterOperation.OnDate:
                return ResourceLoader.LookupString(26808);
            case ListingFilterOperation.OnOrBefore:
                return ResourceLoader.LookupString(26791);
            case ListingFilterOperation.OnOrAfter:
                return ResourceLoader.LookupString(26792);
            case ListingFilterOperation.Between:
                return ResourceLoader.LookupString(26753);
            case ListingFilterOperation.CategoryEquals:
                return ResourceLoader.LookupString(27178);
            case ListingFilterOperation.CategoryDoesNotEqual:
                return ResourceLoader.LookupString(26636);
            case ListingFilterOperation.SizeEquals:
                return ResourceLoader.LookupString(27178);
            case ListingFilterOperation.SizeAtLeast:
                return ResourceLoader.LookupString(26467);
            case ListingFilterOperation.SizeAtMost:
                return ResourceLoader.LookupString(26472);
            case ListingFilterOperation.SizeBetween:
                return ResourceLoader.LookupString(26753);
            case ListingFilterOperation.TimeEquals:
                return ResourceLoader.LookupString(26448);
            case ListingFilterOperation.TimeOnOrBefore:
                return ResourceLoader.LookupString(26791);
            case ListingFilterOperation.TimeOnOrAfter:
                return ResourceLoader.LookupString(26792);
            case ListingFilterOperation.TimeBetween:
                return ResourceLoader.LookupString(26753);
            default:
                // Any operation not listed here throws, and Describe calls this for every rule.
                throw new ArgumentOutOfRangeException(ResourceLoader.LookupString(26463));
        }
    }

    public bool Matches(string name, DateTime? date, string category, long size = 0L, string fullPath = null, string alternateName = null)
    {
        // Kind 3 rules compare the size argument. SizeAtMost uses SizeFrom as its upper bound, and
        // SizeBetween is inclusive at both ends. A non-size operation falls through to the later
        // branches.
        if (IsCategoryTarget)
        {
            switch (Operation2)
            {
                case ListingFilterOperation.SizeEquals:
                    return size == SizeFrom;
                case ListingFilterOperation.SizeAtLeast:
                    return size >= SizeFrom;
                case ListingFilterOperation.SizeAtMost:
                    return size <= SizeFrom;
                case ListingFilterOperation.SizeBetween:
                    return size >= SizeFrom && size <= SizeTo;
            }
        }

        if (IsSizeTarget)
        {
            // A null category counts as empty, and comparison is ordinal and case-insensitive.
            // CategoryEquals returns the match, and every other operation returns its inverse.
            var equal = string.Equals(category?.Trim() ?? string.Empty, Value2, StringComparison.OrdinalIgnoreCase);
            return Operation2 == ListingFilterOperation.CategoryEquals ? equal : !equal;
        }

        if (UsesText || IsTimeTarget)
        {
            // A rule on date or time never matches a missing date or DateTime.MinValue, whatever
            // the operation.
            if (!date.HasValue || date.Value == DateTime.MinValue)
            {
                return false;
            }

            var time = date.Value.ToUniversalTime();

            if (IsTimeTarget)
            {
                // Time rules optionally move back to local time and then drop sub-seconds, so the
                // value lines up with the truncated FromDate2 and ToDate2. A time operation not
                // listed below falls through to the day comparison.
                time = TruncateToSeconds(UseLocalTime ? time.ToLocalTime() : time);
                switch (Operation2)
                {
                    case ListingFilterOperation.TimeEquals:
                        return time == FromDate2;
                    case ListingFilterOperation.TimeOnOrBefore:
                        return time <= FromDate2;
                    case ListingFilterOperation.TimeOnOrAfter:
                        return time >= FromDate2;
                    case ListingFilterOperation.TimeBetween:
                        return time >= FromDate2 && time <= ToDate2;
                }
            }

            // Day comparisons use the UTC date, while the stored bounds were cut with Date in the
            // constructor. Between is inclusive of both days.
            time = time.Date;
            switch (Operation2)
            {
                case ListingFilterOperation.OnDate:
                    return time == FromDate2;
                case ListingFilterOperation.OnOrBefore:
                    return time <= FromDate2;
                case ListingFilterOperation.OnOrAfter:
                    return time >= FromDate2;
                case ListingFilterOperation.Between:
                    return time >= FromDate2 && time <= ToDate2;
            }
        }

        string target;
        // Kind 4 reads the full path, which is null unless the caller computed one. Kind 6 falls
        // back to the plain name when no alternate name is given. A null target is compared as an
        // empty string.
        switch (Kind)
        {
            case 4:
                target = fullPath;
                break;
            case 6:
                target = alternateName ?? name;
                break;
            default:
                target = name;
                break;
        }

        var text = target ?? string.Empty;
        var comparison = IsCaseSensitive2 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

        switch (Operation2)
        {
            case ListingFilterOperation.MatchesPattern:
                return regex.IsMatch(text);
            case ListingFilterOperation.DoesNotMatchPattern:
                return !regex.IsMatch(text);
            case ListingFilterOperation.Equals:
                return text.Equals(Value2, comparison);
            case ListingFilterOperation.DoesNotEqual:
                return !text.Equals(Value2, comparison);
            case ListingFilterOperation.Contains:
                // An empty Value2 is found at index 0 in any text, so Contains then always matches
                // and DoesNotContain never does.
                return text.IndexOf(Value2, comparison) >= 0;
            case ListingFilterOperation.DoesNotContain:
                return text.IndexOf(Value2, comparison) < 0;
            case ListingFilterOperation.StartsWith:
                return text.StartsWith(Value2, comparison);
            case ListingFilterOperation.EndsWith:
                return text.EndsWith(Value2, comparison);
            default:
                // Operations not handled by any earlier branch, such as a size operation on a name
                // kind, return false.
                return false;
        }
    }

    public string Describe(int mode)
    {
        // Kind 3 text formats the label with SizeFrom, and SizeBetween wraps that with SizeTo.
        if (IsCategoryTarget)
        {
            var text = string.Format(ResourceLoader.LookupString(26621), GetOperationLabel(Operation2), SizeFrom);
            if (Operation2 != ListingFilterOperation.SizeBetween)
            {
                return text;
            }
            return string.Format(ResourceLoader.LookupString(26600), text, SizeTo);
        }

        if (IsSizeTarget)
        {
            // Kind 2 text picks its prefix by mode (0 versus any other value) and shows a
            // placeholder string when Value2 is empty.
            return string.Concat(
                mode == 0 ? ResourceLoader.LookupString(26569) : ResourceLoader.LookupString(26566),
                GetOperationLabel(Operation2),
                ResourceLoader.LookupString(26545),
                string.IsNullOrEmpty(Value2) ? ResourceLoader.LookupString(26559) : Value2);
        }

        if (IsNameTarget)
        {
            string target;
            switch (Kind)
            {
                case 6:
                    target = ResourceLoader.LookupString(26541);
                    break;
                case 4:
                    target = ResourceLoader.LookupString(26535);
                    break;
                default:
                    target = ResourceLoader.LookupString(26524);
                    break;
            }

            // This is the target label, operation label and value joined by a shared separator,
            // plus a suffix only for case-sensitive rules.
            return string.Concat(new[]
            {
                target,
                ResourceLoader.LookupString(26545),
                GetOperationLabel(Operation2),
                ResourceLoader.LookupString(26545),
                Value2,
                IsCaseSensitive2 ? ResourceLoader.LookupString(26521) : string.Empty
            });
        }

        if (IsTimeTarget)
        {
            var text = string.Concat(
                ResourceLoader.LookupString(26507),
                GetOperationLabel(Operation2),
                ResourceLoader.LookupString(26545),
                string.Format(ResourceLoader.LookupString(26164), FromDate2));
            // Only TimeBetween shows ToDate2. The final suffix reflects UseLocalTime.
            if (Operation2 == ListingFilterOperation.TimeBetween)
            {
                text += string.Format(ResourceLoader.LookupString(26156), ToDate2);
            }
            return text + (UseLocalTime ? ResourceLoader.LookupString(26120) : ResourceLoader.LookupString(26113));
        }

        // Date rules and any remaining kind end here, with the prefix chosen by mode. Between
        // wraps the text with ToDate2.
        var result = string.Concat(
            mode == 0 ? ResourceLoader.LookupString(26362) : ResourceLoader.LookupString(26507),
            string.Format(ResourceLoader.LookupString(26325), GetOperationLabel(Operation2), FromDate2));
        if (Operation2 != ListingFilterOperation.Between)
        {
            return result;
        }
        return string.Format(ResourceLoader.LookupString(25976), result, ToDate2);
    }
}
