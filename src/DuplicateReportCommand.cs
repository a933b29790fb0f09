using System;
using System.Collections.Generic;
using System.Linq;

using cylelin.lib;

internal sealed class DuplicateReportCommand : ConsoleRunner
{
    public override string Name => ResourceLoader.LookupString(5521);

    protected override LogVerbosity GetVerbosity(string[] args) => LogVerbosity.WarningsAndErrors;

    protected override void PrintUsage() => ConsoleWriter.WriteMarkup(string.Concat(new[]
    {
        ResourceLoader.LookupString(5513),
        FormatUsage(ResourceLoader.LookupString(5308)),
        ResourceLoader.LookupString(4986),
        ColumnList,
        ResourceLoader.LookupString(5119),
        Separator,
        ResourceLoader.LookupString(4507),
        Separator,
        ResourceLoader.LookupString(1839),
        Separator,
        ResourceLoader.LookupString(1968),
        ReportModes.Table[1],
        ResourceLoader.LookupString(1925),
        Separator,
        ResourceLoader.LookupString(1628),
        ReportModes.Table[5].TrimEnd('n'),
        ResourceLoader.LookupString(1591),
        Separator,
        ResourceLoader.LookupString(1726),
        Separator,
        ResourceLoader.LookupString(1307)
    }));

    private string ColumnList
    {
        get
        {
            var width = ReportModes.Table.Values.Max(name => name.Length);

            return string.Join(ResourceLoader.LookupString(16088), ReportModes.Table.Keys.Select(index => ResourceLoader.LookupString(5299) + ReportModes.Table[index].PadRight(width) + ResourceLoader.LookupString(4990) + ReportModeHelp.Table[index]));
        }
    }

    protected override uint RequiredArgumentCount => 4u;

    protected override uint Execute(string[] arguments)
    {
        var options = new ArgumentParser2(arguments.Skip(4));

        Parse(arguments, options.ModeOption, out var entry, out var mode, out var threshold);

        if (string.IsNullOrEmpty(entry.Bucket))
        {
            LogWriter.LogError(ResourceLoader.LookupString(16071));

            return 87u;
        }
        return ReportGroups(entry, mode, threshold, options);
    }

    private void Parse(string[] arguments, string option, out BucketEntry entry, out int mode, out int threshold)
    {
        mode = -1;
        threshold = 0;
        entry = new BucketEntry(arguments[3]);

        if (option != null)
        {
            var key = option;
            var value = string.Empty;
            var index = option.IndexOf('=');

            if (index >= 0)
            {
                key = option.Substring(0, index + 1) + ResourceLoader.LookupString(16029);
                value = option.Substring(index + 1);
            }
            mode = ReportModes.Table[key];

            int.TryParse(value, out threshold);
        }
    }

    private uint ReportGroups(BucketEntry entry, int mode, int threshold, ArgumentParser2 options)
    {
        var wildcard = entry.Key.IndexOfAny(new[] { '*', '?' });
        var prefix = wildcard >= 0 ? entry.Key.Substring(0, wildcard) : entry.Key;
        var pattern = new GlobRegex(wildcard >= 0 ? entry.Key : ResourceLoader.LookupString(15715));
        var groups = new Dictionary<string, List<ConfigSource>>(StringComparer.Ordinal);

        var job = new CrawlJob(entry.Bucket, prefix, null)
        {
            PageLoaded = (sender, e) =>
            {
                var matches = e.Manifest.PagesGroupedByKey.Where(group => pattern.IsMatch(group.Key)).ToArray();

                if (!options.SortResults)
                {
                    PrintGroups(mode, threshold, matches);

                    return;
                }
                foreach (var pair in matches)
                {
                    List<ConfigSource> list;

                    if (!groups.TryGetValue(pair.Key, out list))
                    {
                        list = new List<ConfigSource>();
                        groups.Add(pair.Key, list);
                    }
                    list.AddRange(pair.Value);
                }
            }
        };

        if (!WorkerPool.TryExecute(job))
        {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(15713) + job.ErrorMessage + ResourceLoader.LookupString(15689));

            return 31u;
        }

        if (options.SortResults)
        {
            var ranked = FilterGroups(mode, threshold, groups.ToArray()).SelectMany(pair =>
            {
                var source = groups[pair.Key];
                var allowed = new HashSet<ConfigSource>(pair.Value);

                return source.Select((item, index) => new RankedItem(item, source.Count - index)).Where(candidate => allowed.Contains(candidate.Item));
            });

            string lastDate = null;

            foreach (var found in ranked.OrderBy(candidate => candidate, options))
            {
                if (options.GroupByDate && lastDate != found.Item.Date)
                    Console.WriteLine(ResourceLoader.LookupString(15689) + found.Item.Date);

                lastDate = found.Item.Date;

                PrintItem(found.Item, found.Rank, !options.GroupByDate);
            }
        }

        return 0u;
    }

    private void PrintGroups(int mode, int threshold, KeyValuePair<string, List<ConfigSource>>[] groups)
    {
        foreach (var pair in FilterGroups(mode, threshold, groups))
        {
            if (pair.Value.Any())
                Console.WriteLine(ResourceLoader.LookupString(15791) + pair.Key);

            var rank = pair.Value.Count;

            foreach (var item in pair.Value)
                PrintItem(item, rank--, false);
        }
    }

    private static void PrintItem(ConfigSource item, int rank, bool withDate)
    {
        string text = string.Format(ResourceLoader.LookupString(14351), rank);

        if (item.IsPrimary)
            text += ResourceLoader.LookupString(12674);
        else if (item.IsFlagged)
            text += ResourceLoader.LookupString(12362);

        var details = string.Empty;

        if (!item.IsPrimary)
            details = ResourceLoader.LookupString(12347) + item.Expires + ResourceLoader.LookupString(12331) + ByteSizeFormatter.FormatBytes(item.Revision) + ResourceLoader.LookupString(12524) + ModeConverter.Current[item.Kind];

        Console.WriteLine((withDate ? ResourceLoader.LookupString(12504) + item.Date : string.Empty) + ResourceLoader.LookupString(12494) + text + string.Format(ResourceLoader.LookupString(12479), item.Label) + details + ResourceLoader.LookupString(11857) + item.Key + ResourceLoader.LookupString(11845) + item.Text);
    }

    private IEnumerable<KeyValuePair<string, List<ConfigSource>>> FilterGroups(int mode, int threshold, KeyValuePair<string, List<ConfigSource>>[] groups)
    {
        foreach (var pair in groups)
        {
            var items = pair.Value;

            switch (mode)
            {
                case 1:
                    if (items.First().IsPrimary)
                        yield return pair;

                    break;
                case 2:
                    if (items.Count > 1)
                        yield return pair;

                    break;
                case 3:
                    yield return new KeyValuePair<string, List<ConfigSource>>(pair.Key, items.Where(item => item.IsFlagged).ToList());

                    break;
                case 4:
                    yield return new KeyValuePair<string, List<ConfigSource>>(pair.Key, items.Where(item => !item.IsFlagged).ToList());

                    break;
                case 5:
                    if (items.Count >= threshold)
                        yield return pair;

                    break;
                case 6:
                    if (items.Count <= threshold)
                        yield return pair;

                    break;
                default:
                    yield return pair;

                    break;
            }
        }
    }
}
