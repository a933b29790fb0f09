/*
 * Turns a sequence of key=value rule strings into a filter group plus the leftover strings. Each
 * rule is split at its first '='. If the text before it is a key in the case-insensitive operation
 * table, the rule becomes a FilterRule; otherwise the whole string is kept in Unmatched in input
 * order. The two date bounds are checked against each other only after every rule has been read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using cylelin.lib;

/// <summary>
/// Splits a set of rules into a filter group built from the known
/// filter rules and the remaining literal patterns.
/// </summary>
sealed internal class FilterParser2
{
    private readonly FilterGroup filter;
    private readonly string[] positionalArgs;

    public FilterGroup Query
    {
        get => filter;
    }
    public string[] Unmatched
    {
        get => positionalArgs;
    }

    public FilterParser2(IEnumerable<string> rules)
    {
        List<FilterRule> filters = new List<FilterRule>();
        List<string> pattern = new List<string>();
        // Records the keys already used, ignoring case, so each operation may appear at most once.
        HashSet<string> keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        DateTime? onOrAfter = null;
        DateTime? onOrBefore = null;

        foreach(string spec in rules)
        {
            // Splitting at the first '=' keeps any later ones in the operand: rule a=b=c has key a
            // and operand b=c.
            int prefixLen = spec.IndexOf('=');
            String prefixed = (prefixLen < 0) ? spec : spec.Substring(0, prefixLen);
            // A string with no '=' is treated as a pattern even if its whole text equals a key.
            if (prefixLen < 0 || !OpMap.TryGetValue(prefixed, out ListingFilterOperation result))
            {
                pattern.Add(spec);
                continue;
            }

            String operand = spec.Substring(prefixLen + 1);
            // A blank operand or a repeated key rejects the whole input. For example, Key=x
            // followed by KEY=y fails on the second rule because the set ignores case.
            if (string.IsNullOrWhiteSpace(operand) || !(keywords.Add(prefixed)))
            {
                throw new FormatException(ResourceLoader.LookupString(8266)
                    + prefixed + ResourceLoader.LookupString(8214));
            }
            // Stays DateTime.MinValue for operations that aren't parsed as dates and is passed as
            // both date arguments of the rule.
            DateTime ZeroHour = DateTime.MinValue;

            if (FilterRule.IsTextOperation(result))
            {
                if (!DateTime.TryParseExact(
                        operand,
                        ResourceLoader.LookupString(8212),
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.None,
                        out ZeroHour))
                {
                    throw new FormatException(ResourceLoader.LookupString(8219)
                        + prefixed + ResourceLoader.LookupString(8373));
                }

                // OnOrAfter fills the lower bound; any other operation reaching here fills the
                // upper bound.
                if (result == ListingFilterOperation.OnOrAfter)
                {
                    onOrAfter = ZeroHour;
                }
                else
                {
                    onOrBefore = ZeroHour;
                }
            }

            // A category operand equal, ignoring case, to the looked-up string is stored as an
            // empty string.
            if (result == ListingFilterOperation.CategoryEquals && string.Equals(
                    operand,
                    ResourceLoader.LookupString(24403),
                    StringComparison.OrdinalIgnoreCase
                   ))
            {
                operand = string.Empty;
            }

            filters.Add(new FilterRule(
                result,
                operand,
                ZeroHour,
                ZeroHour,
                null,
                0L,
                0L,
                false,
                false
            ));
        }

        if (onOrAfter.HasValue || onOrBefore.HasValue)
        {
            // Only a pair of bounds can conflict: equal dates pass, while a lower bound one day
            // after the upper one throws.
            if (onOrAfter.HasValue && onOrBefore.HasValue &&
                    onOrAfter.GetValueOrDefault() > onOrBefore.GetValueOrDefault()
                    )
            {
                throw new FormatException(ResourceLoader.LookupString(18473));
            }
        }

        // Rules keep the order in which they appeared in the input.
        this.filter = new FilterGroup(filters.ToArray(), true, false, 0);
        this.positionalArgs = pattern.ToArray();
    }

    /// <summary>
    /// Shared by all instances; maps each key, case-insensitively, to the operation its rules
    /// build.
    /// </summary>
    private static readonly Dictionary<string, ListingFilterOperation> OpMap =
        new Dictionary<string, ListingFilterOperation>(StringComparer.OrdinalIgnoreCase)
    {
        { ResourceLoader.LookupString(17597), ListingFilterOperation.MatchesPattern },
        { ResourceLoader.LookupString(17218), ListingFilterOperation.CategoryEquals },
        { ResourceLoader.LookupString(17204), ListingFilterOperation.OnOrAfter },
        { ResourceLoader.LookupString(17184), ListingFilterOperation.OnOrBefore }
    };
}
