using System;
using System.Collections.Generic;
using System.Threading;

internal sealed partial class ExportCommand
    : CommandBase
{
    public override string CommandName => StringTable.Get(45253);

    protected override void ShowHelp()
    {
        MessageLog.Print(
            StringTable.Get(45250) + CommandName + StringTable.Get(45225) + FormatUsage(StringTable.Get(45235)) +
            StringTable.Get(45212) + LineBreak +
            StringTable.Get(48663) + LineBreak +
            StringTable.Get(49100) + LineBreak +
            StringTable.Get(49029) + LineBreak +
            StringTable.Get(49019)
        );
    }

    private ExportOptions ReadOptions(string[] arguments)
    {
        return arguments.Length >= 6 ? ExportOptions.Parse(arguments[5]) : new ExportOptions { Specified = false };
    }

    protected override uint ResultCode => 5;

    protected override uint ProcessArguments(string[] arguments)
    {
        if (arguments[4].IndexOfAny(new[] { '*', '?' }) > -1)
        {
            ConsoleOutput.WriteError(StringTable.Get(48956));
            return 87;
        }

        var request = new ExportRequest
        {
            Options = ReadOptions(arguments),
            Destination = arguments[4].TrimEnd('\\', '"'),
            Source = arguments[3].TrimEnd('\\', '"')
        };

        uint status;
        if ((status = OpenSources(request, out var source, out var destination)) != 0)
        {
            return status;
        }

        if ((status = Compare(source, destination, request.Options)) != 0)
        {
            return status;
        }

        var summary = TransferSummary.Describe(source, destination, true);

        ConsoleOutput.WriteLine(new string('-', 80));
        ConsoleOutput.WriteLine(summary);

        if (!Confirm(request.Options.SkipConfirmation))
        {
            return 0;
        }

        return RunBatch(source, destination, request);
    }

    private uint OpenSources(ExportRequest request, out ResultPair source, out ResultPair destination)
    {
        switch (request.Kind)
        {
            case SourceKind.LocalToRemote:
                var localSource = new FileSource(request.Source);
                source = localSource;
                var remoteTarget = new RemoteSource(request.Destination.Remove(0, 3));
                destination = remoteTarget;
                return CheckSources(localSource, remoteTarget, ScanLocal, CheckRemote); //local to remote
            case SourceKind.RemoteToLocal:
                var remoteSource = new RemoteSource(request.Source.Remove(0, 3));
                source = remoteSource;
                var localTarget = new FileSource(request.Destination);
                destination = localTarget;
                return CheckSources(remoteSource, localTarget, CheckRemote, ScanLocal); //remote to local
            case SourceKind.RemoteToRemote:
                var sourceBucket = new RemoteSource(request.Source.Remove(0, 3));
                source = sourceBucket;
                var targetBucket = new RemoteSource(request.Destination.Remove(0, 3));
                destination = targetBucket;
                return CheckSources(sourceBucket, targetBucket, CheckRemote, CheckRemote); //remote to remote
        }
        destination = source = new ResultPair(string.Empty, string.Empty);
        ConsoleOutput.WriteError(StringTable.Get(48361));
        return 87;
    }

    private static uint CheckSources(ResultPair source, ResultPair destination, SourceCheck checkSource, SourceCheck checkDestination)
    {
        var status = checkSource(source);

        if (status != 0)
        {
            return status;
        }

        status = checkDestination(destination);
        return status == 0 ? 0 : status;
    }

    private uint ScanLocal(ResultPair source)
    {
        uint status = default;

        ConsoleOutput.WriteLine(StringTable.Get(48300));
        BeginProgress();

        var done = new AutoResetEvent(false);
        var notice = new ProgressNotice(source)
        {
            Progress = (sender, e) => ReportProgress((sender as Item).StatusText),
            Completed = (sender, e) =>
            {
                EndProgress();
                var item = (Item)sender;
                if (item.HasFailed)
                {
                    ConsoleOutput.WriteError(StringTable.Get(48144) + item.ErrorMessage);
                    status = 31;
                }

                done.Set();
            }
        };

        var dispatcher = new EventDispatcher(1);
        dispatcher.Dispatch(notice);

        done.WaitOne();

        return status;
    }

    private uint CheckRemote(ResultPair source)
    {
        uint status = default;

        ConsoleOutput.WriteLine(StringTable.Get(48260));

        var done = new AutoResetEvent(false);
        var notice = new EventNotice(source)
        {
            Completed = (sender, e) =>
            {
                var item = (Item)sender;
                if (item.HasFailed)
                {
                    ConsoleOutput.WriteError(StringTable.Get(48578) + item.ErrorMessage);
                    status = 31;
                }

                done.Set();
            }
        };

        var dispatcher = new EventDispatcher(1);
        dispatcher.Dispatch(notice);

        done.WaitOne();

        return status;
    }

    private uint Compare(ResultPair source, ResultPair destination, ExportOptions options)
    {
        uint status = default;

        ConsoleOutput.WriteLine(StringTable.Get(48285));
        BeginProgress();

        var done = new AutoResetEvent(false);
        var notice = new ResultNotice(source, destination, options)
        {
            Progress = (sender, e) => ReportProgress((sender as Item).StatusText),
            Completed = (sender, e) =>
            {
                EndProgress();
                var item = (Item)sender;

                if (item.HasFailed)
                {
                    ConsoleOutput.WriteError(StringTable.Get(48545) + item.ErrorMessage);
                    status = 31;
                }

                done.Set();
            }
        };

        var dispatcher = new EventDispatcher(1);
        dispatcher.Dispatch(notice);

        done.WaitOne();

        return status;
    }

    private bool Confirm(bool skipConfirmation)
    {
        if (skipConfirmation)
        {
            return true;
        }

        while (true)
        {
            ConsoleOutput.WriteLine(StringTable.Get(48233));

            var answer = Console.ReadLine()?.ToUpper();

            if (answer == null)
            {
                return false;
            }

            if (answer == StringTable.Get(48203))
            {
                break;
            }

            if (answer == StringTable.Get(48213))
            {
                return false;
            }
        }

        return true;
    }

    private uint RunBatch(ResultPair source, ResultPair destination, ExportRequest request)
    {
        ConsoleOutput.WriteLine(StringTable.Get(48215));

        ConsoleEvents.Interrupted += HandleInterrupt;
        var finished = new AutoResetEvent(false);
        var failed = false;
        var entries = new List<Tuple<string, string>>();
        var notice = new BatchNotice(source, destination, request)
        {
            EntryFound = (sender, e) =>
            {
                entries.Add(new Tuple<string, string>(e.Entry.SourcePath, e.Entry.TargetPath));
            },
            Completed = (sender, e) =>
            {
                var item = sender as Item;
                failed = item.HasFailed;
                if (failed)
                {
                    ConsoleOutput.WriteError(StringTable.Get(48517) + item.ErrorMessage);
                }

                finished.Set();
            }
        };

        var dispatcher = new EventDispatcher(1);
        dispatcher.Dispatch(notice);
        finished.WaitOne();

        if (entries.Count > 0)
        {
            WriteReport(entries.ToArray(), StringTable.Get(48168), entry =>
                StringTable.Get(48630) + entry.Item1 + StringTable.Get(48627) + entry.Item2 + StringTable.Get(48583));
        }

        if (failed)
        {
            return 31;
        }

        return entries.Count > 0 ? 31u : 0u;
    }
}
