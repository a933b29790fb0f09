/*
 * Parses a comma-separated option string into a set of boolean switches and a limit value. The
 * constructor first checks every item against a fixed set of accepted flags and prefixed forms,
 * and the first unknown item rejects the whole string. Only after that does it set each property
 * from whether the matching item is present. A null or empty string leaves every switch false and
 * Limit at zero.
 */
using System;
using System.Linq;

/// <summary>
/// Captures the flags given as a comma-separated option list.
/// </summary>
internal sealed class FilterFlags
{
    /// <summary>
    /// Backing fields start at false and zero, which is the state an empty input keeps.
    /// </summary>
    private bool _isEmpty;
    private bool _hasModified;
    private bool _hasCreated;
    private bool _hasDeleted;
    private bool _hasRecursive;
    private bool _exclude;
    private bool _hasPattern;
    private bool _hasUnequal;
    private bool _hasLimitFlag;
    private int _limit;

    public FilterFlags(string value)
    {
        // Returning here skips both validation and the assignments below, so Limit stays 0 rather
        // than the 1 that a non-empty string without the prefix would get.
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        string[] arguments = StringExtensions.SplitCommas(value);
        for (int i = 0; i < arguments.Length; ++i)
        {
            string flag = arguments[i];
            // Items equal to one of these five accepted flags need no further check.
            if (flag == ResourceLoader.LookupString(13681) ||
                flag == ResourceLoader.LookupString(13634) ||
                flag == ResourceLoader.LookupString(13600) ||
                flag == ResourceLoader.LookupString(13615) ||
                flag == ResourceLoader.LookupString(13572))
            {
                continue;
            }

            // An item starting with either prefix is reduced to the text after that prefix; an
            // item with neither prefix yields null here.
            string sentinel = flag.StartsWith(ResourceLoader.LookupString(13571)) ? flag.Substring(ResourceLoader.LookupString(13571).Length) :
                              flag.StartsWith(ResourceLoader.LookupString(13580)) ? flag.Substring(ResourceLoader.LookupString(13580).Length) : null;

            if (sentinel == ResourceLoader.LookupString(13814) ||
                sentinel == ResourceLoader.LookupString(13681) ||
                sentinel == ResourceLoader.LookupString(13600) ||
                sentinel == ResourceLoader.LookupString(13615))
            {
                continue;
            }
            // Validation runs before any property is set. So a string whose second item is unknown
            // throws with that second item in the message, and no object is produced.
            throw new FormatException(ResourceLoader.LookupString(9145) + flag + ResourceLoader.LookupString(8802));
        }

        // Each switch is true when any split item equals its flag exactly, with case counted; the
        // order and repeats of items make no difference.
        IsEmpty =       arguments.Contains(ResourceLoader.LookupString(13681));
        HasModified =   arguments.Contains(ResourceLoader.LookupString(13634));
        HasCreated =    arguments.Contains(ResourceLoader.LookupString(13600));
        HasDeleted =    arguments.Contains(ResourceLoader.LookupString(13615));
        HasRecursive =  arguments.Contains(ResourceLoader.LookupString(13572));
        // These four switches each accept either of two spellings.
        Exclude =       arguments.Contains(ResourceLoader.LookupString(8800)) || arguments.Contains(ResourceLoader.LookupString(8810));
        HasPattern =    arguments.Contains(ResourceLoader.LookupString(8789)) || arguments.Contains(ResourceLoader.LookupString(8799));
        HasUnequal =    arguments.Contains(ResourceLoader.LookupString(8774)) || arguments.Contains(ResourceLoader.LookupString(8752));
        HasLimitFlag =  arguments.Contains(ResourceLoader.LookupString(8760)) || arguments.Contains(ResourceLoader.LookupString(8739));
        // Limit tests the raw string rather than the split items, so the prefix text anywhere in
        // the value, even inside another item, gives 0; otherwise it is 1.
        Limit =         value.Contains(ResourceLoader.LookupString(13571)) ? 0 : 1;
    }


    public bool IsEmpty
    {
        get => _isEmpty;
        set => _isEmpty = value;
    }

    public bool HasModified
    {
        get => _hasModified;
        set => _hasModified = value;
    }

    public bool HasCreated
    {
        get => _hasCreated;
        set => _hasCreated = value;
    }

    public bool HasDeleted
    {
        get => _hasDeleted;
        set => _hasDeleted = value;
    }

    public bool HasRecursive
    {
        get => _hasRecursive;
        set => _hasRecursive = value;
    }

    public bool Exclude
    {
        set => _exclude = value;
    }

    public bool HasPattern
    {
        get => _hasPattern;
        set => _hasPattern = value;
    }

    public bool HasUnequal
    {
        get => _hasUnequal;
        set => _hasUnequal = value;
    }

    public bool HasLimitFlag
    {
        get => _hasLimitFlag;
        set => _hasLimitFlag = value;
    }

    public int Limit
    {
        get => _limit;
        set => _limit = value;
    }
}
