/*
 * Runs file sync and download jobs on shared state queues and tracks their completion with a
 * shared reference counter. QueueJob starts a sync job whose per-item callbacks feed TryStart or a
 * named request. TryStart chooses a single download, a scheduled worker or a chunked run, based on
 * file size and any stored record. Each started job takes one counter reference and OnJobsDrained
 * releases it. Only the release of the last reference flushes the log, raises the empty message
 * and fires AllCompleted. ComputeChunkSize and RunChunked split large files into at most 10000
 * parts.
 */
using System;
using System.Collections.Generic;

internal static class BackgroundJobs
{
    /// <summary>
    /// OnJobsDrained invokes this with a fresh object as sender once a counter has no references
    /// left. It is a plain public field, so any code may replace or clear it.
    /// </summary>
    public static EventHandler AllCompleted;

    /// <summary>
    /// Every job queued here gets its own new ValidationCache, so counts from separate calls never
    /// merge. With a filter, completed items are checked against it and failed items are ignored.
    /// Without one, every completed item starts, and failed items go through the rule set as named
    /// requests.
    /// </summary>
    public static void QueueJob(string source, string target, string[] names, FilterGroup filter = null, AccountBase account = null)
    {
        FileSyncJob job = new FileSyncJob(source, target, names)
        {
            Account = account,
            Counter = new ValidationCache(),
            ItemCompleted = (sender, args) => OnFilteredItem(filter, sender, args),
            ItemFailed = (sender, args) => OnDownloadRequested(filter, sender, args)
        };
        // The sync job's own completion only flushes the log; the counter references held by its
        // items decide when AllCompleted fires.
        job.Completed = (sender, args) => LogWriter.Flush();
        StateBindings.FirstState.Dispatch(job);
    }

    /// <summary>
    /// e.Description serves as the local path and e.Text as the key. TryStart is called with urgent
    /// set, isRunning cleared and no title or handler, so OnJobsDrained finishes each transfer.
    /// </summary>
    private static void OnFilteredItem(FilterGroup filter, object sender, DetailedTextEventArgs e)
    {
        if (filter != null && !filter.MatchesName(e.Description))
        {
            return;
        }
        FileSyncJob job = (FileSyncJob)sender;
        TryStart(job.BucketName, e.Text, e.Description, null, job.Conditions, job.Account, job.Counter as ValidationCache, true, false, null, false);
    }

    private static void OnDownloadRequested(FilterGroup filter, object sender, DetailedTextEventArgs e)
    {
        if (filter != null)
        {
            return;
        }
        FileSyncJob job = (FileSyncJob)sender;
        // Excluded names are logged and skipped before a counter reference is taken, so they never
        // hold back AllCompleted.
        if (!DefaultRuleSet.Instance.IsIncluded(e.Description))
        {
            LogWriter.LogVerbose(ResourceLoader.LookupString(72780) + e.Description);
            return;
        }

        // The reference taken here is paired with the release in OnJobsDrained, which is the
        // request's completion handler.
        job.Counter.Acquire();
        NamedRequest request = new NamedRequest(job.BucketName, e.Text)
        {
            Conditions = job.Conditions,
            Account = job.Account,
            Counter = job.Counter,
            Completed = OnJobsDrained
        };
        StateBindings.FirstState.Dispatch(request);
    }

    /// <summary>
    /// Returns false only when the local file is missing. An excluded path still returns true
    /// because it counts as handled. Neither early return touches the counter.
    /// </summary>
    public static bool TryStart(string source, string key, string localPath, string title, ConditionSet conditions, AccountBase account, ValidationCache cache, bool urgent, bool isRunning, EventHandler handler = null, bool isRequested = false)
    {
        if (!LongPathFile.FileExists(localPath))
        {
            LogWriter.LogWarning(ResourceLoader.LookupString(73378) + localPath);
            return false;
        }
        if (!DefaultRuleSet.Instance.IsIncluded(localPath))
        {
            LogWriter.LogVerbose(ResourceLoader.LookupString(73077) + localPath);
            return true;
        }

        // Chunked handling needs both the compression setting and a file larger than
        // MaxCacheBytes. With a limit of 8, a 20-byte file is chunked and an 8-byte file is not.
        bool useParts = AppSettings.Instance.UseCompression.Value && LongPathFile.GetFileSize(localPath) > AppSettings.Instance.MaxCacheBytes.LongValue;
        // One reference covers whichever path follows, including a whole chunked run.
        cache.Acquire();

        if (useParts)
        {
            // A stored record for this source and key sends the file through a SyncWorker first,
            // and OnRetry decides from its result whether the chunked run still happens.
            if (RecordPayload.Find(source, key).HasAnything)
            {
                Schedule(source, key, localPath, conditions, account, cache, urgent, isRunning, handler, 0L, isRequested);
            }
            else
            {
                RunChunked(source, key, localPath, conditions, account, cache, title, false, localPath, null, null, urgent, isRunning, handler, null, 0L, isRequested);
            }
        }
        else
        {
            UrlDownload download = new UrlDownload(source, key, localPath)
            {
                Conditions = conditions,
                Account = account,
                Counter = cache,
                IsRunning = isRunning,
                IsRequested = isRequested,
                Completed = handler ?? new EventHandler(OnJobsDrained)
            };
            StateBindings.FirstState.Submit(download, urgent);
        }
        return true;
    }

    /// <summary>
    /// The worker goes on SecondState, not FirstState. Its completion always passes through
    /// OnRetry, which forwards the caller handler and uses the limit as the part size.
    /// </summary>
    public static void Schedule(string source, string key, string localPath, ConditionSet conditions, AccountBase account, ValidationCache cache, bool urgent, bool isRunning, EventHandler handler, long limit = 0L, bool isRequested = false)
    {
        SyncWorker worker = new SyncWorker(source, key, localPath)
        {
            Account = account,
            Counter = cache,
            Conditions = conditions,
            IsRunning = isRunning,
            IsRequested = isRequested,
            Limit = limit,
            Completed = (sender, args) => OnRetry(sender, handler)
        };
        StateBindings.SecondState.Submit(worker, urgent);
    }

    private static void OnRetry(object sender, EventHandler handler)
    {
        SyncWorker worker = (SyncWorker)sender;
        // Continues only when the worker has IsSuccessful set, otherwise the chunked run is skipped.
        if (!worker.IsSuccessful)
        {
            (handler ?? new EventHandler(OnJobsDrained))(sender, EventArgs.Empty);
            return;
        }
        // The worker becomes the session owner, and its IsReady, content and metadata are carried
        // into every part, with urgent forced on.
        RunChunked(worker.BucketName, worker.ObjectKey, worker.TargetPath, worker.Conditions, worker.Account, worker.Counter as ValidationCache, null, worker.IsReady, worker.SourcePath, worker.Content, worker.Metadata, true, worker.IsRunning, handler, worker, worker.Limit, worker.IsRequested);
    }

    public static void RunChunked(string source, string key, string localPath, ConditionSet conditions, AccountBase account, ValidationCache cache, string title, bool isReady, string sourcePath, HashValue content, FlagState metadata, bool urgent, bool isRunning, EventHandler handler = null, LocalCopyTask owner = null, long partSize = 0L, bool isRequested = false)
    {
        // The range check applies only to an explicit part size; zero lets ComputeChunkSize choose
        // one.
        if (partSize < 0L || partSize > 5368709120L)
        {
            throw new ArgumentOutOfRangeException(ResourceLoader.LookupString(72793));
        }

        long fileSize = LongPathFile.GetFileSize(localPath);
        long size = partSize > 0L ? partSize : ComputeChunkSize(fileSize);
        // The part count is rounded up. A 25-byte file with size 8 gives 3 full parts plus one for
        // the 1-byte remainder, so 4 parts start at offsets 0, 8, 16 and 24.
        long partCount = fileSize / size;
        if (fileSize % size > 0L)
        {
            partCount++;
        }
        // An empty file yields zero parts and is rejected, as is any split above 10000 parts.
        if (partCount == 0L || partCount > 10000L)
        {
            throw new InvalidOperationException(ResourceLoader.LookupString(72913));
        }

        List<SharedDownload> parts = new List<SharedDownload>();
        for (int index = 1; index <= partCount; index++)
        {
            long offset = (index - 1) * size;
            // Only the last part is shortened to the remainder; in the example above it gets
            // length 25 - 24 = 1.
            long length = index == partCount ? fileSize - (index - 1) * size : size;
            SharedDownload part = new SharedDownload(source, key, localPath, offset, length, index, partCount, size)
            {
                SourcePath = sourcePath,
                Conditions = conditions,
                Account = account,
                Counter = cache,
                IsRunning = isRunning,
                IsRequested = isRequested,
                Finished = handler ?? new EventHandler(OnJobsDrained)
            };
            // Content, metadata and the ready flag are copied only when isReady is set, which
            // comes from OnRetry; the direct call in TryStart passes false.
            if (isReady)
            {
                part.Metadata = metadata;
                part.Content = content;
                part.IsReady = isReady;
            }
            parts.Add(part);
        }

        SyncSession session = new SyncSession(parts.ToArray(), fileSize) { Title = title };
        // Each part points back to the session, which is built after the parts because it takes
        // them as its array.
        parts.ForEach(part => part.Worker = session);

        // With an owner, the session is linked to it first. A cancelled owner starts the session,
        // and a stopping owner is detached from it.
        if (owner != null)
        {
            owner.Worker = session;
            if (owner.IsCancelled)
            {
                session.Start();
            }
            else if (owner.IsStopping)
            {
                session.Detach(owner);
            }
        }

        // Reset comes before the parts are refreshed. Stop sits in finally so it runs even when a
        // Refresh call throws.
        session.Reset();
        try
        {
            foreach (SharedDownload part in parts)
            {
                session.Refresh(part, urgent);
            }
        }
        finally
        {
            session.Stop();
        }
    }

    /// <summary>
    /// Starts from MaxCacheBytes and doubles while the floored part count exceeds 10000 and the
    /// size is under 5368709120. A file of 100000 times the base size gives counts 50000, 25000,
    /// 12500 and 6250, ending at 16 times the base.
    /// </summary>
    public static long ComputeChunkSize(long fileSize)
    {
        long size = AppSettings.Instance.MaxCacheBytes.LongValue;
        long partCount = fileSize / size;
        bool adjusted = false;

        if (partCount > 10000L)
        {
            LogWriter.LogVerbose(ResourceLoader.LookupString(72630));
            adjusted = true;
            while (partCount > 10000L && size < 5368709120L)
            {
                size *= 2L;
                partCount = fileSize / size;
            }
        }

        // The second log line, with the formatted size, is written only when doubling took place.
        if (adjusted)
        {
            LogWriter.LogVerbose(ResourceLoader.LookupString(72176) + ByteSizeFormatter.FormatBytes(size));
        }
        return size;
    }

    public static void OnJobsDrained(object sender, EventArgs e)
    {
        JobBase job = (JobBase)sender;
        if (job.IsFailed)
        {
            AppEvents.RaiseOwnerChanged(job);
        }

        // Check, release and recheck run under the counter's lock so that only one caller sees the
        // count reach zero. A counter that already has no references returns early instead of
        // releasing again.
        lock (job.Counter.SyncRoot)
        {
            if (!job.Counter.HasReferences)
            {
                return;
            }
            job.Counter.Release();
            if (job.Counter.HasReferences)
            {
                return;
            }
        }

        LogWriter.Flush();
        AppEvents.RaiseEmptyMessage();
        // The field is copied to a local before the null check, so a change from another thread
        // between the check and the call can't leave a null to invoke.
        EventHandler completed = AllCompleted;
        if (completed != null)
        {
            completed(new object(), EventArgs.Empty);
        }
    }
}
