/*
 * Turns a request or a batch of selected items into copy jobs dispatched on
 * StateBindings.FourthState. Folders and whole connections are first listed page by page, and
 * every listed item goes through ExecuteItem with the listing's info, account and counter. Each
 * public call uses one ValidationCache to count its jobs. Every dispatch acquires it, and its
 * Released callback flushes the log and raises Completed.
 */
using System;

internal static class JobDispatcher
{
    public static EventHandler Completed;
    private static ValidationCache CreateCounter()
    {
        return new ValidationCache
        {
            AutoRelease = true,
            Released = delegate
            {
                // This is the only place Completed is raised, and its sender is a new object
                // rather than a job.
                LogWriter.Flush();
                AppEvents.RaiseEmptyMessage();
                if (Completed != null)
                {
                    Completed(new object(), EventArgs.Empty);
                }
            }
        };
    }
    public static void QueueRequest(string sourceConnection, BucketEntry target, bool verify)
    {
        QueueListing(null, CreateCounter(), new RequestInfo(sourceConnection, null, target.Bucket, target.FolderPath, verify));
    }
    public static void DispatchBatch(SessionToken[] items, BucketEntry source, BucketEntry target, bool verify)
    {
        // One counter is shared by every folder listing and copy in the batch.
        ValidationCache counter = CreateCounter();
        foreach (SessionToken item in items)
        {
            // Folder items are listed and expanded under target path plus their resolved source
            // path; others are copied directly with the plain paths.
            if (item.IsFolder)
            {
                QueueListing(item.Key, counter, new RequestInfo(source.Bucket, item.Key, target.Bucket, target.FolderPath + item.Resolve(source.FolderPath), verify));
            }
            else
            {
                ExecuteItem(item, new RequestInfo(source.Bucket, source.FolderPath, target.Bucket, target.FolderPath, verify), null, counter);
            }
        }
    }
    private static void QueueListing(string path, RefCounted counter, RequestInfo info, AccountBase account = null)
    {
        // Acquired before dispatch, so the count already includes this listing when the job
        // starts.
        counter?.Acquire();
        StateBindings.FourthState.Dispatch(new PagedFetchCommand(info.SourceConnection, path)
        {
            Account = account,
            Info = info,
            Counter = counter,
            PageLoaded = delegate (object sender, ConnectionEventArgs args)
            {
                JobBase job = (JobBase)sender;
                EnumerableExtensions.ForEach(args.Target.Items, delegate (SessionToken item)
                {
                    // Counter is cast back to ValidationCache, so a listing must be given one or
                    // null.
                    ExecuteItem(item, (RequestInfo)job.Info, job.Account, (ValidationCache)job.Counter);
                });
            },
            Completed = delegate
            {
                LogWriter.Flush();
            }
        });
    }
    public static void ExecuteItem(SessionToken item, RequestInfo info, AccountBase account = null, ValidationCache counter = null)
    {
        // Skipped items return before Acquire, so they add nothing to the count.
        if (info.IsSkipped)
        {
            return;
        }
        counter?.Acquire();
        // Verify chooses ValidatedCopyJob over DirectCopyJob, and both take the target path from
        // info.GetTargetPath.
        TransferJobBase job = ((!info.Verify) ? new DirectCopyJob(info.SourceConnection, item, info.TargetConnection, info.GetTargetPath(item)) : new ValidatedCopyJob(info.SourceConnection, item, info.TargetConnection, info.GetTargetPath(item)));
        job.Account = account;
        job.Counter = counter;
        job.Completed = delegate (object sender, EventArgs args)
        {
            if (((JobBase)sender).IsFailed)
            {
                AppEvents.RaiseOwnerChanged((JobBase)sender);
            }
        };
        StateBindings.FourthState.Dispatch(job);
    }
}
