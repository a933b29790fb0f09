using System;
using System.Collections.Generic;

/// <summary>
/// The options of the versions report that follow the bucket path: the sort switch, the switch
/// that groups sorted versions under their date, and the mode option, the first other argument.
/// Sorted versions go by date, then by number, newest first.
/// </summary>
internal sealed class ArgumentParser2 : IComparer<RankedItem>
{
    public readonly string ModeOption;

    public readonly bool SortResults;

    public readonly bool GroupByDate;

    public ArgumentParser2(IEnumerable<string> args)
    {
        foreach (var arg in args)
        {
            if (string.Equals(arg, ResourceLoader.LookupString(97131), StringComparison.OrdinalIgnoreCase))
                SortResults = true;
            else if (string.Equals(arg, ResourceLoader.LookupString(97132), StringComparison.OrdinalIgnoreCase))
                GroupByDate = true;
            else if (ModeOption == null)
                ModeOption = arg;
        }
    }

    public int Compare(RankedItem x, RankedItem y)
    {
        var byDate = string.CompareOrdinal(x.Item.Date, y.Item.Date);

        return byDate != 0 ? byDate : y.Rank.CompareTo(x.Rank);
    }
}
