using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class ImportCommand
    : CommandBase
{
    public override string CommandName => StringTable.Get(48485);

    protected override void ShowHelp()
    {
        MessageLog.Print(
            StringTable.Get(48492) + CommandName + StringTable.Get(48459) + FormatUsage(StringTable.Get(48417)) +
            StringTable.Get(48388) + LineBreak +
            StringTable.Get(47646) + LineBreak +
            StringTable.Get(48078) + LineBreak +
            StringTable.Get(48061) + LineBreak +
            StringTable.Get(47983)
        );
    }

    protected override uint ResultCode => 5;

    protected override uint ProcessArguments(string[] arguments)
    {
        SplitPath(arguments[3], out var folder, out var pattern);

        ConsoleOutput.WriteLine(StringTable.Get(47967));

        var files = PathUtility.FindFiles(folder, pattern);
        if (files.Length < 1)
        {
            return 0;
        }

        var items = new List<Item>();
        var finished = new AutoResetEvent(false);

        ImportEvents.ItemProcessed += (sender, e) =>
        {
            items.Add(e.Item);
        };

        ImportQueue.Finished += (sender, e) => { finished.Set(); };

        ConsoleEvents.Interrupted += HandleInterrupt;

        var source = new ItemSource(arguments[4]);
        ImportQueue.Start(source.Bucket, source.Prefix, files);

        finished.WaitOne();

        if (items.Count > 0)
        {
            WriteReport(items.ToArray(), StringTable.Get(47925), item =>
                StringTable.Get(47334) + item.LocalPath + StringTable.Get(47337) + item.BucketName +
                StringTable.Get(47345) + item.ObjectKey + StringTable.Get(47347) + item.ErrorMessage +
                StringTable.Get(47303));
        }

        return items.Count > 0 ? 31u : 0u;
    }

    private static void SplitPath(string argument, out string folder, out string pattern)
    {
        var path = argument.TrimEnd('\\', '"');

        if (PathUtility.IsDirectory(path))
        {
            folder = path;
            pattern = StringTable.Get(47902);
            return;
        }

        var separator = path.LastIndexOf(Path.DirectorySeparatorChar);

        if (separator <= 1)
        {
            folder = StringTable.Get(47896);
            pattern = path;
        }
        else
        {
            folder = path.Substring(0, separator);
            pattern = path.Substring(separator + 1);
        }

        if (!folder.EndsWith(StringTable.Get(47898)))
        {
            folder += StringTable.Get(47332);
        }
    }
}
