/*
 * Implements the s3list command. ExecuteWithArgs skips the three fixed arguments, rebuilds the
 * settings and display options from what remains, and then calls ShowFileContent when btp is empty
 * or ListFolder otherwise. ListFolder splits the path at its first wildcard into a base path and a
 * matcher, and passes a DownloadJob to EntryValidator.c. Its bc callback sends each batch of
 * matching rows to PrintRows, which sizes, sorts and prints the columns. Both paths return 0 on
 * success and 31 when validation fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

// Lists S3 keys from specified bucket and prefix
// Format - cylelin-cli s3list /<account_name>/<bucket_name>/<full_prefix>
internal sealed class S3ListCommand : CommandBase
{
    #region Private Data

    /// <summary>
    /// These two fields start with empty-string defaults from the constructor and are replaced on
    /// every ExecuteWithArgs call before either listing path reads them.
    /// </summary>
    private DisplayOptions displayOptions;
    private CacheSettings cacheSettings;

    #endregion

    #region Public Data

    public override string ToolName { get { return "s3list"; } }

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns 31 after logging when EntryValidator.c rejects the new builder. Otherwise it keeps
    /// the af_.blp items accepted by target.a and prints the bls value of each on its own line.
    /// </summary>
    private uint ShowFileContent(PageTarget target)
    {
        Console.WriteLine();
        var builder = new CacheEntryBuilder();
        if (!EntryValidator.c(builder))
        {
            Log.b($"File {builder.bs_} not found!");
            return 31u;
        }

        // Print file's content
        var files = builder.af_.blp.Where(item => target.a(item.bls, item.c, item.b));
        // Each item already ends in a newline, so a null separator joins them with nothing in
        // between.
        Console.WriteLine(string.Join(null, files.Select(item => item.bls + Environment.NewLine)));
        return 0u;
    }

    private uint ListFolder()
    {
        var wildcardIndex = this.cacheSettings.di_.IndexOfAny(new[] {'*', '?'});
        var basePath = wildcardIndex < 0 ? this.cacheSettings.di_ : this.cacheSettings.di_.Substring(0, wildcardIndex);
        var pattern = new PathMatcher(wildcardIndex < 0 ? "*" : this.cacheSettings.di_.TrimEnd('/'));
        // Starts true and is ANDed once per batch, so one batch with no matching rows makes it
        // false for good. The fr handler then logs a message built around di_.
        var anyMatched = true;

        Console.WriteLine();
        var job = new DownloadJob(this.cacheSettings.btp, basePath, "/")
        {
            bc = (sender, e) =>
            {
                var rows = e.b.k.Where(row => pattern.IsMatch(row.i)).ToArray();
                anyMatched &= rows.Any();
                this.PrintRows(rows, basePath);
            },

            fr = (sender, e) =>
            {
                if (!anyMatched)
                    Log.b(StringTable.bi(48946) + this.cacheSettings.di_ + StringTable.bi(45546));
            }
        };

        // The job and its handlers are fully configured before EntryValidator.c receives it. A
        // rejection is logged and returns 31.
        if (!EntryValidator.c(job))
        {
            Log.b($"S3 path {job.bs_} not found!");
            return 31u;
        }

        return 0u;
    }

    private void PrintRows(CacheRow[] rows, string basePath)
    {
        if (rows == null || rows.Length == 0)
            return;

        // Widths are taken over the whole batch before sorting, so every printed row lines up.
        // Each column adds two spaces of padding.
        var nameWidth = rows.Max(row => row.i.Length);
        var displayWidth = rows.Max(row => NameFormatter.f(row.i).Length);
        var sizeWidth = rows.Max(row => row.f.ToString().Length);
        var formattedSizeWidth = rows.Max(row => SizeFormatter.e(row.f).Length);
        var dateWidth = rows.Max(row => row.e.ToString("u").Length);
        var attributeWidth = rows.Max(row => AttributeNames.aw_[row.h].Length);

        // Sort
        var files = rows.ToList();
        // OrderBy is stable, so each later key becomes the main order. With both q and r set, rows
        // end up ordered by e, and ties keep their f order.
        if (this.displayOptions.q)
            files = files.OrderBy(row => row.f).ToList();
        if (this.displayOptions.r)
            files = files.OrderBy(row => row.e).ToList();
        if (this.displayOptions.s)
            files = files.OrderBy(row => row.h).ToList();
        if (this.displayOptions.t == 1)
            files.Reverse();
        // This final stable sort runs after the optional reversal. Rows with m set always come
        // first, and each group keeps its earlier order.
        files = files.OrderBy(row => row.m ? 0 : 1).ToList();

        foreach (var row in files)
        {
            var color = row.m ? ConsoleColor.Yellow : ConsoleColor.White;
            // When o is off, any row whose NameFormatter.c result is empty is skipped entirely,
            // including its newline.
            if (this.displayOptions.o)
                Log.a(color, row.i.PadRight(nameWidth + 2));
            else
            {
                var displayName = NameFormatter.c(row.i, basePath);
                if (string.IsNullOrEmpty(displayName))
                    continue;
                Log.a(color, displayName.PadRight(displayWidth + 2));
            }

            // Rows with m set print only the name column.
            if (row.m)
            {
                Console.WriteLine();
                continue;
            }

            if (this.displayOptions.k)
                Console.Write(row.f.ToString().PadLeft(sizeWidth + 2));
            if (this.displayOptions.l)
                Console.Write(SizeFormatter.e(row.f).PadLeft(formattedSizeWidth + 2));
            if (this.displayOptions.m)
                Console.Write(row.e.ToString("u").PadLeft(dateWidth + 2));
            if (this.displayOptions.n)
                Console.Write(AttributeNames.aw_[row.h].PadLeft(attributeWidth + 2));
            Console.WriteLine();
        }
    }

    #endregion

    #region Constructor / Destructor

    public S3ListCommand()
    {
        this.displayOptions = new DisplayOptions(string.Empty);
        this.cacheSettings = new CacheSettings(string.Empty);
    }

    #endregion

    #region Overrides

    protected override LogVerbosity Verbosity => LogVerbosity.WarningsAndErrors;

    protected override void PrintUsage()
    {
        Log.d
        (
            "Command format:\r\n   " + this.ToolName +
            " /<account_name>/<bucket_name>[/<folder_path>]\t\t(List S3 content)\r\n\r\n" +
            this.y("cylelin-cli.exe") +
            " /SampleAccount/sample-bucket/folder1/\r\n" +
            "\r\n" +
            "Use the following undocumented filter options to only list certain files and folders:\r\n" +
            b_ + "/f:onlyshowfilecontents     - Cannot be combined with any other options\r\n" +
            b_ + "/i:onlyshowfoldernames      - List files in subfolders\r\n" +
            b_ + "/r:onlyshowpattern          - Regular expression for filename\r\n" +
            b_ + "/nff:nofiletypecolumn /nfs:nofilesizecolumn /nfb:nofilebytescolumn (useful if file size is in TB) /nfd:nofiledatecolumn\r\n" +
            b_ + "/np:nopath\r\n" +
            b_ + "/pc:sortbypathlengthcolumn /sc:sortbysizecolumn /dc:sortbydatecolumn /tc:sortbyfiletypecolumn />:revert"
        );
    }
    /// <summary>
    /// Matches the args.Skip(3) in ExecuteWithArgs.
    /// </summary>
    protected override uint FixedArgumentCount => 3;

    protected override uint ExecuteWithArgs(string[] args)
    {
        // The first value in e builds CacheSettings and falls back to an empty string. The second
        // value goes to DisplayOptions and may be null.
        var parsed = new ParsedArguments(args.Skip(3));
        this.cacheSettings = new CacheSettings(parsed.e.FirstOrDefault() ?? string.Empty);
        this.displayOptions = new DisplayOptions(parsed.e.Skip(1).FirstOrDefault());

        // Throws only when parsed.d.g is set and btp is non-empty.
        if (parsed.d.g && !string.IsNullOrEmpty(this.cacheSettings.btp))
            throw new FormatException("You can't use filter options without a specific account and bucket specified.");
        return string.IsNullOrEmpty(this.cacheSettings.btp) ? this.ShowFileContent(parsed.d) : this.ListFolder();
    }
    #endregion
}
