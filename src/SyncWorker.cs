/*
 * Prepares one local file task for BucketName and ObjectKey. It waits while the shared queue holds
 * more than twice its thread count, then resets counters. For a file that is not yet IsReady, it
 * also writes the header and re-reads the size from TargetPath.
 */
using System;
using System.IO;
using System.Threading;
using cylelin.lib;

internal sealed class SyncWorker : LocalCopyTask
{
    private bool isWaiting;

    protected override string Label()
    {
        if (IsLoading)
            return ResourceLoader.LookupString(50512) + SourcePath;

        if (base.Label() != null)
        {
            if (!isWaiting)
            {
                return base.Label();
            }
            return ResourceLoader.LookupString(59242) + base.Label();
        }
        return null;
    }

    /// <param name="bucketName">Bucket name</param>
    /// <param name="objectKey">Object path</param>
    /// <param name="sourcePath">Path to file</param>
    public SyncWorker(string bucketName, string objectKey, string sourcePath)
    {
        BucketName = bucketName;
        ObjectKey = objectKey;

        SourcePath = sourcePath;
        TargetPath = sourcePath;
        // A missing or unreadable file leaves TotalBytes at its prior value instead of failing
        // construction.
        try
        {
            TotalBytes = LongPathFile.GetFileSize(sourcePath);
        }
        catch
        {
        }

        RecordPayload record = RecordPayload.Find(BucketName, ObjectKey);
        IsOpen = record.HasStatus;
        IsLocked = record.HasMessage;
    }

    public override void Execute()
    {
        if (!IsReady)
        {
            LocalCopyTask.Validate(Metadata);
        }

        if (IsCancelled)
        {
            return;
        }

        isWaiting = true;
        // Polls every 100 ms while QueuedCount exceeds twice MaxThreads, until the task is
        // cancelled or the state is stopping. For example, 8 threads allow up to 16 queued items
        // before it waits. isWaiting makes Label add a prefix in the meantime.
        while ((!IsCancelled) && !StateBindings.FirstState.IsStopping)
        {
            if (StateBindings.FirstState.QueuedCount > (StateBindings.FirstState.MaxThreads * 2))
                Thread.Sleep(100);
            else break;
        }

        isWaiting = false;

        if (IsCancelled)
        {
            return;
        }

        TotalBytes = (IsReady) ? Metadata.timestamp : LongPathFile.GetFileSize(SourcePath);
        // A file that is not ready and has size 0 is skipped entirely.
        if (IsReady || (TotalBytes > 0L))
        {
            try
            {
                ResetCounters();
            }

            catch
            {
                // If ResetCounters fails, Reset runs and the exception is then rethrown to the
                // caller.
                Reset();
                throw;
            }
            if (IsCancelled) return;

            if (!IsReady)
            {
                WriteHeader();
                TotalBytes = LongPathFile.GetFileSize(TargetPath);
            }
        }
    }
}
