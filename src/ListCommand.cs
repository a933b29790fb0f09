using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

/// <summary>
/// Lists buckets when no bucket is named, otherwise lists the objects in the named bucket; both
/// paths return 0 on success and 31 when the fetch fails.
/// </summary>
internal sealed class ListCommand : ConsoleRunner {
    private FilterFlags flags;
    private BucketEntry target;

    /// <summary>
    /// Empty defaults let the fields be read before Execute assigns them from the arguments.
    /// </summary>
    public ListCommand() {
        this.flags = new FilterFlags(string.Empty);
        this.target = new BucketEntry(string.Empty);
    }

    /// <inheritdoc />
    public override string Name {
        get { return ResourceLoader.LookupString(14567); }
    }

    /// <inheritdoc />
    protected override LogVerbosity GetVerbosity(string[] args) {
        return LogVerbosity.WarningsAndErrors;
    }

    /// <inheritdoc />
    protected override void PrintUsage() {
        ConsoleWriter.WriteMarkup(ResourceLoader.LookupString(14528) + this.Name + ResourceLoader.LookupString(13787)
            + this.FormatUsage(ResourceLoader.LookupString(13424)) + ResourceLoader.LookupString(13389) + FilterArgumentParser.Keyword
            + ResourceLoader.LookupString(12438) + Separator + ResourceLoader.LookupString(11850) + Separator + ResourceLoader.LookupString(11785)
            + Separator + ResourceLoader.LookupString(11387) + Separator + ResourceLoader.LookupString(11268) + Separator + ResourceLoader.LookupString(11077)
            + Separator + ResourceLoader.LookupString(11219) + Separator + ResourceLoader.LookupString(10992));
    }

    /// <inheritdoc />
    protected override uint RequiredArgumentCount => 3;

    /// <inheritdoc />
    protected override uint Execute(string[] args) {
        // The first three arguments are consumed by the runner, so only the ones after them are
        // parsed as filters.
        FilterArgumentParser parser = new FilterArgumentParser(args.Skip(3));
        FilterParser2 remaining = new FilterParser2(parser.UnknownArguments);

        // At most two positional values are accepted: the bucket path first, then the flag string.
        if (remaining.Unmatched.Length > 2) {
            throw new FormatException(ResourceLoader.LookupString(10751));
        }

        this.target = new BucketEntry(remaining.Unmatched.FirstOrDefault() ?? string.Empty);
        // An '=' in the bucket name means a filter expression was given where the path belongs, so
        // it is rejected rather than looked up as a bucket.
        if (this.target.Bucket.Contains('=')) {
            throw new FormatException(ResourceLoader.LookupString(10629) + remaining.Unmatched[0] + ResourceLoader.LookupString(10342));
        }

        // A missing second value passes null, so FilterFlags has to cope with null as well as the
        // empty string used in the constructor.
        this.flags = new FilterFlags(remaining.Unmatched.Skip(1).FirstOrDefault());

        // Query filters apply only to the bucket listing, and the extra filter keys apply only to
        // object listings; mixing either with the wrong mode is a format error.
        if (remaining.Query.HasItems && !string.IsNullOrEmpty(this.target.Bucket)) {
            throw new FormatException(ResourceLoader.LookupString(10340));
        }

        if (parser.HasExtraKeys && string.IsNullOrEmpty(this.target.Bucket)) {
            throw new FormatException(ResourceLoader.LookupString(10312));
        }

        if (!string.IsNullOrEmpty(this.target.Bucket)) {
            return this.ListBucketContents(parser.Filter);
        }

        return this.ListBuckets(remaining.Query);
    }

    /// <summary>
    ///     List buckets.
    /// </summary>
    ///
    /// <returns>
    ///     The list buckets.
    /// </returns>
    private uint ListBuckets(FilterGroup filter) {
        Console.WriteLine();
        ListFetchCommand command = new ListFetchCommand();

        if (!WorkerPool.TryExecute(command)) {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(9753) + command.ErrorMessage + ResourceLoader.LookupString(32194));
            return 31;
        }

        // Buckets carry no size or permission data, so zero and nulls are passed for those filter
        // inputs.
        IEnumerable<MatchedEntry> buckets = command.Result.Buckets
            .Where(b => filter.MatchesAll(b.Name, b.CreationDate, b.Region, 0L, null, null));
        Console.WriteLine(string.Join(string.Empty, buckets.Select(b => b.Name + ResourceLoader.LookupString(14264))));

        return 0;
    }

    private uint ListBucketContents(FilterGroup filter) {
        // The key prefix sent to the server stops at the first wildcard, and the glob then narrows
        // the results on the client; for "logs/2020*.txt" the prefix is "logs/2020".
        int wildcardIndex = this.target.Key.IndexOfAny(new[] { '*', '?' });
        string prefix = wildcardIndex < 0 ? this.target.Key : this.target.Key.Substring(0, wildcardIndex);
        GlobRegex pattern = new GlobRegex(wildcardIndex < 0
            ? ResourceLoader.LookupString(31906)
            : this.target.Key.TrimEnd(ResourceLoader.LookupString(31822)[0]));
        bool found = false;

        Console.WriteLine();
        PagedFetchCommand command = new PagedFetchCommand(this.target.Bucket, prefix, ResourceLoader.LookupString(31822)) {
            PageLoaded = (sender, e) => {
                SessionToken[] matched = e.Target.Items
                    .Where(entry => pattern.IsMatch(entry.Key) && (!filter.HasItems || filter.MatchesTarget(entry, null)))
                    .ToArray();
                // Found is kept across pages so that Completed warns only when no page matched
                // anything.
                found |= matched.Any();
                this.PrintEntries(matched, prefix);
            },
            Completed = (sender, e) => {
                if (!found) {
                    ConsoleWriter.WriteWarning(filter.HasItems
                        ? ResourceLoader.LookupString(13853)
                        : ResourceLoader.LookupString(14302) + this.target.Key + ResourceLoader.LookupString(14225));
                }
            }
        };

        if (!WorkerPool.TryExecute(command)) {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(25216) + command.ErrorMessage + ResourceLoader.LookupString(24936));
            return 31;
        }

        return 0;
    }

    private void PrintEntries(SessionToken[] entries, string prefix) {
        if (entries == null || entries.Length == 0) {
            return;
        }

        // Widths are taken over the whole page, including folder entries, so that all columns line
        // up.
        int keyWidth = entries.Max(e => e.Key.Length);
        int nameWidth = entries.Max(e => StringUtil.GetFileName(e.Key).Length);
        int sizeWidth = entries.Max(e => e.Revision.ToString().Length);
        int sizeTextWidth = entries.Max(e => ByteSizeFormatter.FormatBytes(e.Revision).Length);
        int dateWidth = entries.Max(e => e.Expires.ToString(ResourceLoader.LookupString(32269)).Length);
        int kindWidth = entries.Max(e => ModeConverter.Current[e.Kind].Length);

        List<SessionToken> sorted = entries.ToList();
        // Each OrderBy is stable, so the last applied flag becomes the primary key and earlier
        // ones break ties; for example kind, then date within a kind.
        if (this.flags.HasPattern) {
            sorted = sorted.OrderBy(e => e.Revision).ToList();
        }

        if (this.flags.HasUnequal) {
            sorted = sorted.OrderBy(e => e.Expires).ToList();
        }

        if (this.flags.HasLimitFlag) {
            sorted = sorted.OrderBy(e => e.Kind).ToList();
        }

        // Reversing happens before folders are moved first, so folders stay on top even in
        // descending order.
        if (this.flags.Limit == 1) {
            sorted.Reverse();
        }

        sorted = sorted.OrderBy(e => e.IsFolder ? 0 : 1).ToList();

        foreach (SessionToken entry in sorted) {
            ConsoleColor color = entry.IsFolder ? ConsoleColor.Yellow : ConsoleColor.White;

            // Without the recursive flag only the child name below the prefix is shown; entries
            // with an empty child name, such as the prefix itself, are skipped.
            if (this.flags.HasRecursive) {
                ConsoleWriter.WriteColored(color, entry.Key.PadRight(keyWidth + 2));
            } else {
                string name = StringUtil.TrimPrefix(entry.Key, prefix);
                if (string.IsNullOrEmpty(name)) {
                    continue;
                }

                ConsoleWriter.WriteColored(color, name.PadRight(nameWidth + 2));
            }

            // Folder entries, which sort first and print in yellow, get no size, date or kind
            // columns.
            if (entry.IsFolder) {
                Console.WriteLine();
                continue;
            }

            if (this.flags.IsEmpty) {
                Console.Write(entry.Revision.ToString().PadLeft(sizeWidth + 2));
            }

            if (this.flags.HasModified) {
                Console.Write(ByteSizeFormatter.FormatBytes(entry.Revision).PadLeft(sizeTextWidth + 2));
            }

            if (this.flags.HasCreated) {
                Console.Write(entry.Expires.ToString(ResourceLoader.LookupString(24877)).PadLeft(dateWidth + 2));
            }

            if (this.flags.HasDeleted) {
                Console.Write(ModeConverter.Current[entry.Kind].PadLeft(kindWidth + 2));
            }

            Console.WriteLine();
        }
    }
}
