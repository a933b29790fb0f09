/*
 * Carries out one transfer between a source tree and a destination tree described by a
 * ResultRecord, and reads options from the arguments that follow the first RequiredArgumentCount
 * ones. ProcessItem runs the steps in a fixed order: build and scan both nodes, check the
 * destination, compare the trees, list the plan, ask for confirmation, then transfer. Each step
 * dispatches a job to a WorkerPool and blocks the calling thread on an AutoResetEvent. The job's
 * completion callback sets that event and writes the step's uint result through a captured local.
 * The first nonzero result ends the chain and is returned: 31 when a job fails, 87 for an unknown
 * platform index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal abstract class ArgumentParser : ConsoleRunner
{
    /// <summary>
    /// Shared signature of PrepareLocal and PrepareRemote, so Prepare can pick a scanner for each
    /// side; 0 means success.
    /// </summary>
    private delegate uint OperationDelegate(FsNode node, EntryAttributes attributes, string folder, string caption);

    /// <summary>
    /// Returns the first argument after the required ones that has no "="; null when there is none.
    /// </summary>
    protected string FindValue(string[] args)
    {
        // Leading required arguments are never examined. For example, with RequiredArgumentCount
        // 2, {"a","b","x=1","y"} yields "y".
        return args
            .Skip((int)RequiredArgumentCount)
            .FirstOrDefault(arg => !arg.Contains("="));
    }

    /// <summary>
    /// Returns the text after "name=" from the first argument with that prefix, matched ignoring
    /// case. For example, name "Sync" with "sync=off" gives "off", and "Sync=" gives an empty
    /// string. Returns null when no argument matches.
    /// </summary>
    protected string FindValueWithPrefix(string[] args, string name)
    {
        return
        args
            .Skip((int)RequiredArgumentCount)
            .Where(arg => arg.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
            .Select(arg => arg.Substring(name.Length + 1))
            .FirstOrDefault();
    }

    /// <summary>
    /// "Sync" option could be given at this stage and affect what follows
    /// Returns true when the option is absent or valid
    /// </summary>
    protected bool TryParseBoolFlag(string[] arguments, out bool sync)
    {
        // Defaults to true so that an absent option reports success with sync on.
        sync = true;
        string transferOption = FindValueWithPrefix(arguments, "Sync");
        if (transferOption == null)
        {
            // A bare "sync" with no "=" skips this early return, so the checks below decide with a
            // null option value.
            if (!arguments
                .Skip((int)RequiredArgumentCount)
                .Any(arg => string.Equals(arg, "sync", StringComparison.OrdinalIgnoreCase))
                )
            {
                return true;
            }
        }
        if (string.Equals(transferOption, ResourceLoader.LookupString(9301), StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        if (string.Equals(transferOption, ResourceLoader.LookupString(9310), StringComparison.OrdinalIgnoreCase))
        {
            // Only the second accepted text turns sync off; the first keeps the default.
            sync = false;
            return true;
        }
        // On rejection sync is left true, so callers must check the return value before using it.
        LogWriter.LogWarning(ResourceLoader.LookupString(21974));
        return false;
    }

    protected bool TryParseNullableFlag(string[] arguments, out bool? shared)
    {
        // Three states: null when the option is absent, otherwise the parsed bool.
        shared = null;
        string transferOption = FindValueWithPrefix(arguments, "Shared");
        if (transferOption == null)
        {
            if (!arguments
                .Skip((int)RequiredArgumentCount)
                .Any(arg => string.Equals(arg, "shared", StringComparison.OrdinalIgnoreCase))
                )
            {
                return true;
            }
        }

        SecondTextConverter boolean = SecondTextConverter.Instance;

        // Only the texts the converter produces for true and for false are accepted, compared
        // ignoring case; the string indexer then maps the text back to a bool.
        if
        (
            string.Equals(transferOption, boolean[true], StringComparison.OrdinalIgnoreCase)
            || string.Equals(transferOption, boolean[false], StringComparison.OrdinalIgnoreCase)
        )
        {
            shared = boolean[transferOption];
            return true;
        }
        LogWriter.LogWarning(ResourceLoader.LookupString(21611));
        return false;
    }

    protected uint ProcessItem(ResultRecord record, bool useFolder, bool moveFiles)
    {
        // When useFolder is set, the record's machineName is passed as the folder to the scan and
        // transfer jobs; otherwise they get null.
        string folder = useFolder ? record.machineName : null;

        FsNode source, destination;

        uint result = GetSourceAndDestination(record, out source, out destination, folder);
        if (result != 0u) return result;

        result = this.CheckExistance(record, source, destination);
        if (result != 0u) return result;

        result = this.PrepareTransfer(source, destination, record.options);
        if (result != 0u) return result;

        ListFiles(source, destination, moveFiles);

        // options.g skips the interactive prompt; a declined prompt returns 0, the same code as
        // success.
        if (!ConfirmTransfer(record.options.g))
        {
            return 0u;
        }

        return RunTransfer(source, destination, record, folder);
    }

    private void ListFiles(FsNode source, FsNode destination, bool moveFiles)
    {
        // The summary is built before the tree walk, so archive warnings print ahead of the
        // separator and summary.
        string summary = TransferSummary.Describe(source, destination, moveFiles, null);
        if (!moveFiles)
        {
            PrintTree(source);
        }
        LogWriter.LogVerbose(new string('-', 80));
        LogWriter.LogVerbose(summary);
    }

    /// <summary>
    /// Recursive depth-first walk that warns for each archive child and descends only into
    /// directory children. " in &lt;name&gt;" is appended only when the child's Name is non-empty.
    /// </summary>
    private static void PrintTree(FsNode parent)
    {
        FsNode[] children = parent.Children;
        for (int index = 0; index < children.Length; index++)
        {
            FsNode child = children[index];
            if (child.IsArchive)
            {
                LogWriter.LogWarning(ResourceLoader.LookupString(19779) + child.FullPath + (string.IsNullOrEmpty(child.Name) ? null : (" in " + child.Name)));
            }
            if (child.IsDirectory)
            {
                PrintTree(child);
            }
        }
    }

    private uint CheckExistance(ResultRecord record, FsNode source, FsNode destination)
    {
        // The planner is built from the record's items and the destination. With no roots and
        // options.d unset, the check is skipped and 0 is returned.
        SyncPlanner planner = new SyncPlanner(record.items, null, destination);
        if (!planner.HasRoots && !record.options.d)
        {
            return 0u;
        }
        uint result;
        using (AutoResetEvent autoResetEvent_ = new AutoResetEvent(false))
        {
            result = 0u;
            // Runs on the shared pool from StateBindings rather than a new single-worker pool.
            WorkerPool pool = StateBindings.FourthState;
            Deduplicator deduplicator = new Deduplicator(source, destination, record.options, planner);
            deduplicator.StatusChanged += (sender, e) => WriteStatus(((JobBase)sender).Description);
            deduplicator.Completed = delegate (object sender, EventArgs e)
            {
                Deduplicator job = (Deduplicator)sender;
                EndStatus(false, false);
                if (job.IsStopping || job.HasFailed)
                {
                    LogWriter.LogWarning(job.HasFailed ? "Folder to paste already exist" : ("Error occured: " + job.Description));
                    // A job that is stopping or has failed makes this step return 31.
                    result = 31u;
                }
                autoResetEvent_.Set();
            };
            pool.Dispatch(deduplicator);
            // The using block disposes the event only after this wait returns, so the callback's
            // Set always runs on a live handle.
            autoResetEvent_.WaitOne();
        }
        return result;
    }

    private uint GetSourceAndDestination(ResultRecord record, out FsNode source, out FsNode destination, string folder)
    {
        // PlatformIndex decides which side is a RootNode, built from the key as it is, and which
        // is a LeafNode, built from the key minus its first three characters. The RootNode side is
        // scanned by PrepareLocal and the LeafNode side by PrepareRemote; index 2 uses LeafNodes
        // on both sides. Remove(0, 3) throws if a key is shorter than three characters.
        switch (record.PlatformIndex)
        {
            case 0:
                source = new RootNode(record.primaryKey);
                destination = new LeafNode(record.secondaryKey.Remove(0, 3));
                return Prepare(source, destination, PrepareLocal, PrepareRemote, record.options, folder);
            case 1:
                source = new LeafNode(record.primaryKey.Remove(0, 3));
                destination = new RootNode(record.secondaryKey);
                return Prepare(source, destination, PrepareRemote, PrepareLocal, record.options, folder);
            case 2:
                source = new LeafNode(record.primaryKey.Remove(0, 3));
                destination = new LeafNode(record.secondaryKey.Remove(0, 3));
                return Prepare(source, destination, PrepareRemote, PrepareRemote, record.options, folder);
            default:
                // Out parameters must be assigned even on this path, so both get one empty node
                // before 87 is returned.
                source = destination = new FsNode(string.Empty, string.Empty);
                LogWriter.LogWarning(ResourceLoader.LookupString(19774));
                return 87u;
        }
    }

    private static uint Prepare(FsNode source, FsNode destination, OperationDelegate prepareSource, OperationDelegate prepareDestination, EntryAttributes attributes, string folder)
    {
        // The source is scanned first; if it fails, the destination is not scanned and the
        // source's code is returned.
        uint result = prepareSource(source, attributes, folder, ResourceLoader.LookupString(19964));
        if (result != 0u)
        {
            return result;
        }
        result = prepareDestination(destination, attributes, folder, ResourceLoader.LookupString(19873));
        if (result != 0u)
        {
            return result;
        }
        return 0u;
    }

    private uint PrepareLocal(FsNode node, EntryAttributes attributes, string folder, string caption)
    {
        AutoResetEvent done = new AutoResetEvent(false);
        uint result = 0u;
        // Each call creates its own single-worker pool and blocks until the LocalScanJob
        // completes; a failure logs the job description and yields 31.
        WorkerPool pool = new WorkerPool(1);
        LocalScanJob job = new LocalScanJob(node, attributes);
        job.StatusChanged += (sender, e) => WriteStatus((sender as JobBase).Description);
        job.Completed = delegate (object sender, EventArgs e)
        {
            EndStatus(false, false);
            JobBase finished = (JobBase)sender;
            if (finished.IsFailed)
            {
                LogWriter.LogWarning(ResourceLoader.LookupString(8747) + finished.Description);
                result = 31u;
            }
            done.Set();
        };
        pool.Dispatch(job);
        done.WaitOne();
        return result;
    }

    private uint PrepareRemote(FsNode node, EntryAttributes attributes, string folder, string caption)
    {
        AutoResetEvent done = new AutoResetEvent(false);
        uint result = 0u;
        // The object initializer sets Completed before Dispatch, so the callback is in place
        // before the job can run.
        new WorkerPool(1).Dispatch(new RemoteScanJob(node, attributes, folder, caption)
        {
            Completed = delegate (object sender, EventArgs e)
            {
                JobBase finished = (JobBase)sender;
                if (finished.IsFailed)
                {
                    LogWriter.LogWarning(ResourceLoader.LookupString(8954) + finished.Description);
                    result = 31u;
                }
                done.Set();
            }
        });
        done.WaitOne();
        return result;
    }

    private uint PrepareTransfer(FsNode source, FsNode destination, EntryAttributes attributes)
    {
        AutoResetEvent done = new AutoResetEvent(false);
        uint result = 0u;
        WorkerPool pool = StateBindings.FourthState;
        // Completion here is signalled by the ValidationCache's Released callback, not by a
        // Completed handler. The counter starts at RefCount 1 with AutoRelease set; the wait ends
        // when it is released, after which the source path is logged.
        TreeCompareJob job = new TreeCompareJob(source, destination, attributes)
        {
            Counter = new ValidationCache
            {
                AutoRelease = true,
                RefCount = 1L,
                Released = delegate (object sender, ReleaseEventArgs e)
                {
                    EndStatus(false, false);
                    LogWriter.LogVerbose(ResourceLoader.LookupString(8872) + source.FullPath);
                    done.Set();
                }
            }
        };
        job.StatusChanged += (sender, e) => WriteStatus((sender as JobBase).Description);
        pool.Dispatch(job);
        done.WaitOne();
        return result;
    }

    private bool ConfirmTransfer(bool assumeYes)
    {
        if (!assumeYes)
        {
            // Re-prompts until the upper-cased answer equals one of the two resource texts; any
            // other answer asks again.
            while (true)
            {
                LogWriter.LogVerbose("Start transfer? (y/n)");
                string text = Console.ReadLine();
                // ReadLine returns null at end of input, which is treated as a refusal so the loop
                // cannot spin forever.
                if (text == null)
                {
                    return false;
                }
                text = text.ToUpper();
                if (text == ResourceLoader.LookupString(19533))
                {
                    break;
                }
                if (text == ResourceLoader.LookupString(19531))
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    private uint RunTransfer(FsNode source, FsNode destination, ResultRecord record, string folder)
    {
        // PromptOption is attached to the static ResolverChanged event only for this run. It is
        // detached after the wait so that later runs do not call back into this instance.
        ValidationCache.ResolverChanged += PromptOption;
        List<Tuple<string, string>> changes = new List<Tuple<string, string>>();
        bool failed = false;
        AutoResetEvent done = new AutoResetEvent(false);
        TreeTransferJob run = new TreeTransferJob(source, destination, record, folder)
        {
            Completed = delegate (object sender, EventArgs e)
            {
                JobBase job = (JobBase)sender;
                failed = job.IsFailed;
                if (failed)
                {
                    LogWriter.LogWarning(ResourceLoader.LookupString(8312) + job.Description);
                }
                done.Set();
            }
        };
        // Each raised error records the node's full path and name; the list is read only after the
        // wait below.
        run.ErrorRaised += (sender, e) => changes.Add(new Tuple<string, string>(e.Node.FullPath, e.Node.Name));
        new WorkerPool(1).Dispatch(run);
        done.WaitOne();
        ValidationCache.ResolverChanged -= PromptOption;
        if (changes.Count > 0)
        {
            PrintList(changes.ToArray(), ResourceLoader.LookupString(19621),
                change => ResourceLoader.LookupString(9400) + change.Item1 + ResourceLoader.LookupString(9381) + change.Item2 + ResourceLoader.LookupString(9385));
        }
        // Returns 0 only when the job did not fail and reported no errors; otherwise returns 31.
        if (!failed && changes.Count <= 0)
        {
            return 0u;
        }
        return 31u;
    }
}
