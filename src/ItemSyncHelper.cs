/*
 * Deletes items and buckets by queuing commands on FourthState that share one reference counter.
 * DeleteObjects expands folder tokens page by page and batches the rest. OpenBatch uses
 * SplitPinned to split each batch into single-item commands and one grouped collection, adding a
 * counter reference for each. TryDeleteBucket asks a confirm handler, then queues a bucket delete.
 * If that delete fails, OnItemClosed queues a report that shares the same counter.
 */
using System;
using System.Linq;

internal static class ItemSyncHelper
{
    /// <summary>
    /// With no tracker given, a new counter is made whose release flushes the log and raises the
    /// empty message; a caller's tracker keeps its own release handler.
    /// </summary>
    public static void DeleteObjects(string pageName, SessionToken[] tokens, AutoReleaseRefCounted tracker = null, bool isActive = false, bool isSelective = false)
    {
        AutoReleaseRefCounted counter = tracker;
        if (counter == null)
        {
            counter = new AutoReleaseRefCounted();
            counter.Released = (sender, args) =>
            {
                LogWriter.Flush();
                AppEvents.RaiseEmptyMessage();
            };
        }

        // Folder tokens are first fetched page by page, and each loaded page is deleted through the
        // same counter.
        EnumerableExtensions.ForEach(tokens.Where(token => token.IsFolder), token =>
        {
            PagedFetchCommand command = new PagedFetchCommand(pageName, token.Key);
            // Each page uses the account of the fetch command that loaded it, while the direct
            // batches below use ProfileStore.ActiveItem.
            command.PageLoaded = (sender, args) => OpenBatch(pageName, args.Target.Items, args.Source.Account, counter, isActive, isSelective);
            command.Completed = (sender, args) => LogWriter.Flush();
            StateBindings.FourthState.Dispatch(command);
        });

        // Other tokens are deleted directly in groups of at most 1000, so 2500 tokens make three
        // batches.
        EnumerableExtensions.ForEach(
            EnumerableExtensions.Batch(tokens.Where(token => !token.IsFolder), 1000),
            batch => OpenBatch(pageName, batch.ToArray(), ProfileStore.ActiveItem, counter, isActive, isSelective));

        LogWriter.Flush();
    }

    private static void OpenBatch(string pageName, SessionToken[] tokens, AccountBase account, RefCounted counter, bool isActive, bool isSelective)
    {
        SessionToken[] unpinned;
        SessionToken[] pinned;
        SplitPinned(tokens, out unpinned, out pinned);

        // Adds one reference per single-item command plus one for the whole collection: 5 tokens
        // with 2 split out add 2 + 1 = 3.
        counter.Add(pinned.Count() + (unpinned.Any() ? 1 : 0));

        ItemCommand[] commands = pinned
            .Select(token => CreateItem(pageName, token, account, counter, isActive, isSelective))
            .ToArray();
        StateBindings.FourthState.EnqueueAll(commands, true);

        if (unpinned.Any())
        {
            ItemCollection collection = new ItemCollection(pageName, unpinned)
            {
                Account = account,
                Counter = counter,
                IsActive = isActive,
                IsSelective = isSelective,
                Completed = OnItemDone
            };
            StateBindings.FourthState.Dispatch(collection);
        }
    }

    private static ItemCommand CreateItem(string pageName, SessionToken token, AccountBase account, RefCounted counter, bool isActive, bool isSelective)
    {
        return new ItemCommand(pageName, token)
        {
            Account = account,
            Counter = counter,
            IsActive = isActive,
            IsSelective = isSelective,
            Completed = OnItemDone
        };
    }

    /// <summary>
    /// Every token starts in the single-item list. Splitting happens only with more than one token
    /// and VerifySsl on. Keys with a non-XML character then stay single and the rest go to the
    /// grouped list. An empty array yields two empty lists either way.
    /// </summary>
    private static void SplitPinned(SessionToken[] tokens, out SessionToken[] unpinned, out SessionToken[] pinned)
    {
        unpinned = new SessionToken[0];
        pinned = tokens;
        if (tokens.Length == 1 || !ProfileStore.ActiveItem.VerifySsl)
        {
            return;
        }
        unpinned = tokens.Where(token => !XmlKeyCheck.HasNonXmlChar(token.Key)).ToArray();
        pinned = tokens.Where(token => XmlKeyCheck.HasNonXmlChar(token.Key)).ToArray();
    }

    /// <summary>
    /// Reports a failed job to AppEvents but does not release the counter.
    /// </summary>
    private static void OnItemDone(object sender, EventArgs e)
    {
        JobBase job = (JobBase)sender;
        if (job.IsFailed)
        {
            AppEvents.RaiseOwnerChanged(job);
        }
    }

    public static bool TryDeleteBucket(BucketEntry entry, ItemConfirmHandler filter, AutoReleaseRefCounted tracker = null)
    {
        // A missing entry, or one with no bucket, is logged and refused without touching the
        // counter.
        if (entry == null || entry.HasNoBucket)
        {
            LogWriter.LogWarning(ResourceLoader.LookupString(73606));
            return false;
        }

        ItemEventArgs itemArgs = new ItemEventArgs();
        itemArgs.Payload = entry;
        // The confirm handler gets a null sender and the entry as payload. A false result refuses
        // the delete before any counter reference is taken.
        if (!filter(null, itemArgs))
        {
            return false;
        }

        AutoReleaseRefCounted counter = tracker;
        if (counter == null)
        {
            counter = new AutoReleaseRefCounted();
            counter.Released = (sender, args) =>
            {
                AppEvents.RaiseStateChanged(true);
                LogWriter.Flush();
            };
        }
        // The reference is taken before the task is queued, so it is already held when the task
        // finishes.
        counter.Acquire();

        DeleteBucketTask command = new DeleteBucketTask(entry);
        command.Counter = counter;
        StateBindings.FourthState.EnqueueWithHandler(command, OnItemClosed);
        LogWriter.Flush();
        return true;
    }

    public static void OnItemClosed(object sender, EventArgs e)
    {
        JobBase job = sender as JobBase;
        // Only DeleteBucketTask jobs that have IsFailed set go on to report.
        if (job == null || !job.IsFailed || !(job is DeleteBucketTask))
        {
            return;
        }

        // Queued work for the failed job is cancelled. A reference is then taken for the report
        // command, which shares the job's counter and account.
        job.CancelQueued();
        if (job.Counter != null)
        {
            job.Counter.Acquire();
        }
        StateBindings.FourthState.Dispatch(new ReportCommand(job.BucketName) { Account = job.Account, Counter = job.Counter });
        LogWriter.Flush();
    }
}
