/*
 * Runs a transfer command either for a whole bucket or for one key or wildcard selection inside
 * it, then reports the jobs it recorded. Run hooks the job and completion events, builds source
 * and destination entries from the arguments and hands the work to the dispatcher or to
 * ListWildcard. It then blocks on an AutoResetEvent. Jobs gathered from AppEvents.OwnerChanged are
 * printed by PrintJobs once the wait ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal abstract class FileListCommand : ConsoleRunner
{
    protected override void PrintUsage()
    {
        ConsoleWriter.WriteMarkup(
            ResourceLoader.LookupString(4272) + this.Name + ResourceLoader.LookupString(3850) +
            this.FormatUsage(ResourceLoader.LookupString(4074)) +
            ResourceLoader.LookupString(3973) + StringExtensions.Capitalize(this.Name) +
            ResourceLoader.LookupString(3454) +
            Separator +
            ResourceLoader.LookupString(3362) +
            Separator +
            ResourceLoader.LookupString(3574) +
            StringExtensions.Capitalize(this.Name) +
            ResourceLoader.LookupString(3479) +
            Separator +
            ResourceLoader.LookupString(3459) +
            Separator +
            ResourceLoader.LookupString(3155) +
            StringExtensions.Capitalize(this.Name) +
            ResourceLoader.LookupString(2866) +
            Separator +
            ResourceLoader.LookupString(2858) +
            StringExtensions.Capitalize(this.Name) +
            ResourceLoader.LookupString(3031) +
            Separator +
            ResourceLoader.LookupString(3022));
    }

    /// <summary>
    /// Run indexes args[3] and args[4] as source and destination, so fewer than five arguments
    /// would run past the array.
    /// </summary>
    protected override uint RequiredArgumentCount
    {
        get { return 5; }
    }

    /// <summary>
    /// Returns 0 when no job was recorded and 31 when at least one was, after printing them.
    /// </summary>
    protected uint Run(string[] args, bool recursive)
    {
        BucketEntry source = default(BucketEntry), destination = default(BucketEntry);
        List<JobBase> list = new List<JobBase>();
        AutoResetEvent autoResetEvent = new AutoResetEvent(false);
        // The list is read only after the wait returns, so PrintJobs sees the jobs reported up to
        // the release.
        AppEvents.OwnerChanged += delegate(object sender, EntryEventArgs e)
        {
            list.Add(e.Job);
        };
        // The wait below is released only by this handler or by the no-match and start-failure paths in ListWildcard.
        JobDispatcher.Completed += delegate
        {
            autoResetEvent.Set();
        };
        // A target that exists already asks what to do, as the other transfers do.
        ValidationCache.ResolverChanged += PromptOption;
        source = new BucketEntry(args[3]);
        destination = new BucketEntry(args[4]);

        // An entry with no folder part passes only its bucket to QueueRequest; any other entry
        // goes through key and wildcard handling.
        if (source.HasNoFolder)
            JobDispatcher.QueueRequest(source.Bucket, destination, recursive);
        else
            FileListCommand.ListWildcard(source, destination, recursive, autoResetEvent);

        autoResetEvent.WaitOne();
        // The prompt handler is removed once the wait returns, so later transfers no longer reach
        // this command's PromptOption.
        ValidationCache.ResolverChanged -= PromptOption;
        if (list.Count > 0)
            this.PrintJobs(list.ToArray(), recursive);

        if (list.Count <= 0)
            return 0;
        else
            return 31;
    }

    private static void ListWildcard(BucketEntry source, BucketEntry destination, bool recursive, AutoResetEvent done)
    {
        // Matched keys are dispatched relative to the bucket root, given here as an entry with an
        // empty key.
        BucketEntry target = new BucketEntry(source.Bucket, string.Empty);
        int num = source.Key.IndexOfAny(new char[] { '*', '?' });
        if (num < 0)
        {
            // Without '*' or '?' the key is sent as one item and no listing is made.
            JobDispatcher.DispatchBatch(new SessionToken[] { new SessionToken(source.Key) }, target, destination, recursive);
            return;
        }
        // The listing is narrowed to keys starting with the text before the first wildcard, e.g.
        // logs/a*.txt gives prefix logs/a; only an empty prefix, as for *.txt, supplies the third
        // listing argument.
        string text = source.Key.Substring(0, num);
        string text2 = (string.IsNullOrEmpty(text) ? ResourceLoader.LookupString(25044) : null);
        // The glob is the full key minus trailing copies of the first character of that same
        // looked-up string.
        GlobRegex pattern = new GlobRegex(source.Key.TrimEnd(new char[] { ResourceLoader.LookupString(25044)[0] }));
        bool hasMatches = false;
        PagedFetchCommand listing = new PagedFetchCommand(source.Bucket, text, text2)
        {
            PageLoaded = delegate(object sender, ConnectionEventArgs e)
            {
                SessionToken[] array = e.Target.Items;
                SessionToken[] array2 = array.Where(val => pattern.IsMatch(val.Key)).ToArray();
                // The flag starts false and is ORed per page, so the warning appears only when no
                // page matched.
                hasMatches |= array2.Any();
                // Dispatch happens per page, so transfers can start before the listing ends; a
                // page with no matches still passes an empty batch.
                JobDispatcher.DispatchBatch(array2, target, destination, recursive);
            },
            Completed = delegate(object sender, EventArgs e)
            {
                if (!hasMatches)
                {
                    ConsoleWriter.WriteWarning(ResourceLoader.LookupString(4029) + source.Key + ResourceLoader.LookupString(3442));
                    done.Set();
                }
            }
        };
        // When the fetch cannot be started, a warning is printed and done is set.
        if (!WorkerPool.TryExecute(listing))
        {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(25040) + listing.Description + ResourceLoader.LookupString(25023));
            done.Set();
        }
    }

    /// <summary>
    /// Every recorded job must be a TransferJobBase, because the formatter casts it; the heading
    /// depends on recursive.
    /// </summary>
    private void PrintJobs(JobBase[] jobs, bool recursive)
    {
        string text = ResourceLoader.LookupString(24990) + ((!recursive) ? ResourceLoader.LookupString(24698) : ResourceLoader.LookupString(24589)) + ResourceLoader.LookupString(24806);
        this.PrintList<JobBase>(jobs, text, val =>
        {
            TransferJobBase me = (TransferJobBase)val;
            return ResourceLoader.LookupString(4071) + me.SourcePath2 + ResourceLoader.LookupString(4036) + me.SourceItem.Key + ResourceLoader.LookupString(4034) + me.BucketName + ResourceLoader.LookupString(4036) + me.ObjectKey + ResourceLoader.LookupString(4042) + me.Description + ResourceLoader.LookupString(4030);
        });
    }
}
