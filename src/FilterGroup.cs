/*
 * Combines FilterRule tests into one verdict. Every rule must match when requiresAll is set,
 * otherwise any one must, and the result is inverted when negate is set. MatchesTarget and
 * MatchesName gather a name, date, category, size and full path from a session token or a file on
 * disk and pass them to MatchesAll, which hands them to each rule's Matches. ToString builds a
 * summary from each rule's Describe, passing the stored date mode through.
 */
using System;
using System.Linq;
using cylelin.lib;

/// <summary>
/// A group of listing filter rules combined with "all" or "any" semantics,
/// optionally negated.
/// </summary>
internal sealed class FilterGroup
{
    private readonly FilterRule[] items;
    private readonly bool requiresAll;
    private readonly bool negate;
    private readonly int dateMode;

    public FilterRule[] Items
    {
        get { return items; }
    }

    public bool RequiresAll2
    {
        get { return requiresAll; }
    }

    public bool Negate2
    {
        get { return negate; }
    }

    public bool HasItems
    {
        get { return Items.Length != 0; }
    }

    public int DateMode2
    {
        get { return dateMode; }
    }

    public FilterGroup(FilterRule[] items, bool requiresAll, bool negate, int dateMode = 0)
    {
        this.items = items;
        this.requiresAll = requiresAll;
        this.negate = negate;
        this.dateMode = dateMode;
    }

    public bool MatchesTarget(SessionToken token, string alternateName = null)
    {
        // Folder tokens are rejected before MatchesAll runs, so negation never turns them into
        // matches. The token's Expires, Kind.Name, Revision and Key fill the date, category, size
        // and full-path slots.
        return !token.IsFolder && MatchesAll(StringUtil.GetFileName(token.Key), token.Expires, token.Kind.Name, token.Revision, token.Key, alternateName);
    }

    public bool MatchesName(string path)
    {
        if (!HasItems)
        {
            return true;
        }

        // The file's write time and size are read only when some rule needs them (Kind 5 and Kind
        // 3 rules); otherwise null and zero are passed.
        DateTime? date = Items.Any(rule => rule.IsTimeTarget) ? LongPathFile.GetLastWriteTime(path) : null;
        var size = Items.Any(rule => rule.IsCategoryTarget) ? LongPathFile.GetFileSize(path) : 0L;

        string fullPath = null;
        if (Items.Any(rule => rule.Kind == 4))
        {
            var normalized = LongPathFile.Normalize(path);
            // A path that has no long-path prefix and is either two characters or shorter or not
            // drive rooted is resolved with GetFullPath. For example, a bare "a.txt" is resolved,
            // while a prefixed path is kept as normalized.
            if (!LongPathFile.HasLongPathPrefix(normalized) && (normalized.Length <= 2 || !LongPathFile.IsDriveRooted(normalized)))
            {
                fullPath = LongPathFile.GetFullPath(normalized);
            }
            else
            {
                fullPath = normalized;
            }
        }

        return MatchesAll(LongPathFile.GetFileName(path), date, null, size, fullPath, null);
    }

    public bool MatchesAll(string name, DateTime? date, string category, long size = 0L, string fullPath = null, string alternateName = null)
    {
        // An empty group returns true before negation is applied, so a negated empty group still
        // matches everything.
        if (!HasItems)
        {
            return true;
        }

        var result = RequiresAll2
            ? Items.All(rule => rule.Matches(name, date, category, size, fullPath, alternateName))
            : Items.Any(rule => rule.Matches(name, date, category, size, fullPath, alternateName));

        return Negate2 ? !result : result;
    }

    public override string ToString()
    {
        string text;
        // A lone, case-insensitive Kind 0 pattern rule is shown as its bare pattern text.
        if (Items.Length == 1 &&
            !Items[0].UsesText &&
            !Items[0].IsCaseSensitive2 &&
            Items[0].Kind == 0 &&
            Items[0].Operation2 == ListingFilterOperation.MatchesPattern)
        {
            text = Items[0].Value2;
        }
        else
        {
            text = string.Join(
                RequiresAll2 ? ResourceLoader.LookupString(26849) : ResourceLoader.LookupString(26879),
                Items.Select(DescribeRule));
        }

        if (!Negate2)
        {
            return text;
        }
        // Negation adds a looked-up prefix to the joined text.
        return ResourceLoader.LookupString(26840) + text;
    }

    private string DescribeRule(FilterRule rule)
    {
        return rule.Describe(DateMode2);
    }
}
