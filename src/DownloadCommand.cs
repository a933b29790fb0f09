using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

sealed class DownloadCommand : CommandBase
{
    public override string Name { get { return StringTable.Get(35503); } }

    protected override void WriteHelp()
    {
        ConsoleOutput.Usage(string.Concat(new string[] { StringTable.Get(35515), Name, StringTable.Get(35538), ArgumentSyntax(StringTable.Get(36108)), StringTable.Get(36129), CommandLine.Example(Name), StringTable.Get(35904), Indent, StringTable.Get(35944), CommandLine.Example(Name), StringTable.Get(35969), Indent, StringTable.Get(36012), CommandLine.Example(Name), StringTable.Get(36054), Indent, StringTable.Get(36094), CommandLine.Example(Name), StringTable.Get(36641), Indent, StringTable.Get(36683) }));
    }

    protected override uint ExitCode { get { return 5u; } }

    protected override uint Execute(string[] argv)
    {
        S3Uri uri = new S3Uri(argv[3]);
        string target = argv[4].TrimEnd(new char[] { '\\', '"' });
        List<ResultItem> items = new List<ResultItem>();
        SignalSource.ItemAdded += (sender, e) => items.Add(e.Item);
        Lifecycle.Exiting += new Lifecycle.ExitHandler(OnExit);
        AutoResetEvent done = new AutoResetEvent(false);
        TransferOptions options = new TransferOptions { Recursive = true, Completed = (sender, e) => done.Set() };

        if (uri.IsDirectory)
            S3Operations.DownloadDirectory(uri, null, target, options);
        else
            Download(uri, target, options, done);

        done.WaitOne();

        if (items.Count > 0)
        {
            PrintResults<ResultItem>(items.ToArray(), StringTable.Get(45425), item => string.Concat(new string[] { StringTable.Get(36366), item.Source, StringTable.Get(36393), item.Destination, StringTable.Get(36399), item.State, StringTable.Get(36391), item.Description, StringTable.Get(36403) }));
        }

        if (items.Count <= 0)
            return 0u;
        return 31u;
    }

    private void Download(S3Uri uri, string target, TransferOptions options, AutoResetEvent done)
    {
        int wildcard = uri.Key.IndexOfAny(new char[] { '*', '?' });

        if (wildcard < 0 && !PathUtil.EndsWithSeparator(uri.Key))
        {
            string localPath = PathJoiner.Combine(target, PathUtil.GetFileName(uri.Key));
            S3Operations.DownloadObject(uri.BucketName, new S3Object(uri.Key), localPath, options, null, default(DateTime?), null);
            return;
        }

        string prefix = wildcard >= 0 ? uri.Key.Substring(0, wildcard) : uri.Key;
        string delimiter = string.IsNullOrEmpty(prefix) ? StringTable.Get(45260) : null;
        GlobPattern pattern = new GlobPattern(wildcard >= 0 ? uri.Key.TrimEnd(new char[] { StringTable.Get(45260)[0] }) : StringTable.Get(45273));
        bool found = true;

        TransferRequest request = new TransferRequest(uri.BucketName, prefix, delimiter)
        {
            Progress = (sender, e) =>
            {
                S3Object[] objs = e.Page.Objects.Where(x => pattern.IsMatch(x.Name)).ToArray();
                found &= objs.Any();
                S3Operations.DownloadObjects(uri, objs, target, options, null);
            },
            Finished = (sender, e) =>
            {
                if (!found)
                {
                    ConsoleOutput.Fail(string.Concat(StringTable.Get(36421), uri.Path, StringTable.Get(47448)));
                    done.Set();
                }
            }
        };

        if (!Validator.Run(request))
            ConsoleOutput.Fail(string.Concat(StringTable.Get(45945), request.Description, StringTable.Get(45975)));
    }
}
