using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

sealed class FileSearchCommand : ExecutableCommand
{
    public override string CommandName => StringTable.bh(11372);

    protected override void WriteUsage()
    {
        Logger.d(StringTable.bh(11431) + y(StringTable.bh(11138)) + StringTable.bh(10906));
    }

    protected override uint SortOrder => 5u;

    protected override uint Execute(string[] args)
    {
        var collector = new CollectorState();
        uint result;
        ue location;
        string target;
        bool defaultTarget, firstOption, secondOption;
        if (!TryParseArguments(args, out result, out location, out target, out defaultTarget, out firstOption, out secondOption))
            return result;

        collector.Items = new List<qc>();
        ig.aye += collector.CollectItem;
        collector.Done = new AutoResetEvent(false);
        var completion = new qh { k = collector.SignalDone };
        Search(location, target, defaultTarget, firstOption, secondOption, collector.Done, completion);
        collector.Done.WaitOne();

        if (collector.Items.Count > 0)
            u(collector.Items.ToArray(), StringTable.bh(10000), new abw<qc>(ResultFormatters.BuildLabel));

        return collector.Items.Count <= 0 ? 0u : 31u;
    }

    private static bool TryParseArguments(string[] args, out uint result, out ue location, out string target,
                                          out bool defaultTarget, out bool firstOption, out bool secondOption)
    {
        result = 0u;
        location = null;
        target = null;
        defaultTarget = false;
        firstOption = false;
        secondOption = false;

        location = new ue(args[3]);
        if (location.e)
        {
            Logger.b(StringTable.bh(10123));
            result = 87u;
            return false;
        }

        var value = args[4];
        if (string.IsNullOrEmpty(value))
        {
            Logger.b(StringTable.bh(10231));
            result = 87u;
            return false;
        }

        defaultTarget = value == StringTable.bh(9743);
        target = defaultTarget ? null : value;

        firstOption = args.Contains(StringTable.bh(14922), StringComparer.OrdinalIgnoreCase);
        secondOption = args.Contains(StringTable.bh(14934), StringComparer.OrdinalIgnoreCase);
        var hasWildcards = location.dc_.IndexOfAny(new[] { '*', '?' }) >= 0;

        if (hasWildcards && !defaultTarget)
        {
            Logger.b(StringTable.bh(14971));
            result = 87u;
            return false;
        }

        if (!hasWildcards && !defaultTarget && string.IsNullOrEmpty(target))
        {
            Logger.b(StringTable.bh(15075));
            result = 87u;
            return false;
        }

        return true;
    }

    private static void Search(ue location, string target, bool defaultTarget, bool firstOption, bool secondOption,
                               AutoResetEvent done, qh completion)
    {
        var wildcardIndex = location.dc_.IndexOfAny(new[] { '*', '?' });
        if (wildcardIndex >= 0)
            SearchByPattern(location, wildcardIndex, firstOption, secondOption, done, completion);
        else
            SearchByName(location, target, defaultTarget, firstOption, secondOption, done, completion);
    }

    private static void SearchByName(ue location, string target, bool defaultTarget, bool firstOption, bool secondOption,
                                     AutoResetEvent done, qh completion)
    {
        var matcher = new NameMatcher { Location = location };
        if (defaultTarget)
        {
            SearchFolder(matcher.Location.boc, matcher.Location.bod, null, matcher.Matches, firstOption, secondOption, done, completion);
            return;
        }

        pk.a(matcher.Location.boc, new[] { new rl(matcher.Location.bod) { k = target } }, completion, firstOption, secondOption);
    }

    private static void SearchByPattern(ue location, int wildcardIndex, bool firstOption, bool secondOption,
                                        AutoResetEvent done, qh completion)
    {
        var matcher = new PatternMatcher();
        var prefix = location.dc_.Substring(0, wildcardIndex);
        var delimiter = string.IsNullOrEmpty(prefix) ? StringTable.bh(14801) : null;

        matcher.Pattern = new fb(location.dc_.TrimEnd(StringTable.bh(14801)[0]));
        SearchFolder(location.boc, prefix, delimiter, matcher.Matches, firstOption, secondOption, done, completion);
    }

    private static void SearchFolder(string bucket, string prefix, string delimiter, Func<string, bool> filter,
                                     bool firstOption, bool secondOption, AutoResetEvent done, qh completion)
    {
        var handler = new ResultHandler();
        handler.Filter = filter;
        handler.Bucket = bucket;
        handler.Completion = completion;
        handler.FirstOption = firstOption;
        handler.SecondOption = secondOption;
        handler.Prefix = prefix;
        handler.Done = done;
        handler.Found = false;

        var listing = new rs(handler.Bucket, handler.Prefix, delimiter)
        {
            aw = handler.HandleResults,
            fk = handler.OnFinished
        };

        if (!qi.c(listing))
        {
            Logger.b(StringTable.bh(14796) + listing.bo_ + StringTable.bh(14392));
            handler.Done.Set();
        }
    }

    private static class ResultFormatters
    {
        internal static string BuildLabel(qc item)
        {
            return StringTable.bh(11248) + item.bh_ + StringTable.bh(10856) + item.bi_ + StringTable.bh(10902) + item.bo_ + StringTable.bh(10469);
        }

        internal static rl WrapItem(rp item)
        {
            return new rl(item);
        }
    }

    private sealed class ResultHandler
    {
        internal Func<string, bool> Filter;
        internal string Bucket;
        internal qh Completion;
        internal bool FirstOption;
        internal bool SecondOption;
        internal bool Found;
        internal string Prefix;
        internal AutoResetEvent Done;

        internal void HandleResults(object sender, ro e)
        {
            var selected = e.a.j.Where(IsEligible).Select(ResultFormatters.WrapItem).ToArray();
            if (selected.Length != 0)
                pk.a(Bucket, selected, Completion, FirstOption, SecondOption);
            Found = selected.Length != 0;
        }

        internal bool IsEligible(rp item)
        {
            return Filter(item.bjd);
        }

        internal void OnFinished(object sender, EventArgs e)
        {
            if (!Found)
            {
                Logger.b(StringTable.bh(10104) + Prefix + StringTable.bh(10127));
                Done.Set();
            }
        }
    }

    private sealed class CollectorState
    {
        internal List<qc> Items;
        internal AutoResetEvent Done;

        internal void CollectItem(object sender, qd e)
        {
            Items.Add(e.a);
        }

        internal void SignalDone(object sender, qf e)
        {
            Done.Set();
        }
    }

    private sealed class NameMatcher
    {
        internal ue Location;

        internal bool Matches(string name)
        {
            return name == Location.bod;
        }
    }

    private sealed class PatternMatcher
    {
        internal fb Pattern;

        internal bool Matches(string name)
        {
            return Pattern.IsMatch(name);
        }
    }
}
