/*
 * Finds configured ResultRecords loaded by ItemSource, either by pattern or by a single name, and
 * prints them as JSON. Search can return several records, while TryFindSingle succeeds only when
 * exactly one record is chosen.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

internal static class ItemSearch
{
    public static ResultRecord[] Search(string pattern, bool quiet = false)
    {
        // A null or empty pattern becomes ".*", which matches every product. A record matches when
        // its product fits the GlobRegex or its machineName equals the pattern, ignoring case. The
        // result is an empty array, never null, when nothing matches.
        string name = string.IsNullOrEmpty(pattern) ? ".*" : pattern;
        GlobRegex regex = new GlobRegex(name, RegexOptions.IgnoreCase);
        ResultRecord[] records = ItemSource.LoadAll()
            .Where(record =>
                regex.IsMatch(record.product)
                || string.Equals(record.machineName, name, StringComparison.OrdinalIgnoreCase)
            )
            .ToArray();
        if (!records.Any() && !quiet)
        {
            ConsoleWriter.WriteWarning("Can't find node " + name + " in config");
        }
        return records;
    }

    public static bool TryFindSingle(string name, out ResultRecord match)
    {
        Func<ResultRecord, bool> byName = record => string.Equals(record.machineName, name, StringComparison.OrdinalIgnoreCase);
        Func<ResultRecord, bool> byPath = record => string.Equals(record.product, name, StringComparison.OrdinalIgnoreCase);
        ResultRecord[] records = ItemSource.LoadAll();

        // Name matches take precedence; products are compared only when no machineName matches.
        // Zero or several matches set match to null and return false.
        Func<ResultRecord, bool> filter = byName;
        ResultRecord[] byNameMatches = records.Where(filter).ToArray();
        ResultRecord[] matches = byNameMatches;
        if (!matches.Any())
        {
            matches = records.Where(byPath).ToArray();
        }
        if (!matches.Any())
        {
            ConsoleWriter.WriteWarning("Can't find node " + name + " in config");
            match = null;
            return false;
        }
        if (matches.Length > 1)
        {
            ConsoleWriter.WriteWarning("CyleLinConnector can't decide which node use (too many nodes match `" + name + "`)");
            PrintMatches(matches);
            match = null;
            return false;
        }
        match = matches.First();
        return true;
    }

    public static void PrintMatches(ResultRecord[] records)
    {
        // All records are written on one line, separated by ", ".
        Console.Write(string.Join(", ", from record in records
                                        select record.ToJson(2, true)) + Environment.NewLine);
    }
}
