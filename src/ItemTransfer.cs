/*
 * Starts downloads of object tokens into a local folder on ThirdState. TransferAll maps each token
 * that passes the filter to a path under the target folder and hands files to CreateTransfer.
 * CreateTransfer chooses a whole or ranged download by size and takes a reference on the shared
 * counter before dispatch.
 */
using System;

internal static class ItemTransfer
{
    public static void TransferAll(BucketEntry entry, SessionToken[] tokens, string targetFolder, Progress progress, AccountBase account = null, FilterGroup filter = null)
    {
        foreach (SessionToken token in tokens)
        {
            if (filter != null && !filter.MatchesTarget(token, null))
            {
                continue;
            }

            string path = LongPathFile.Combine(targetFolder, token.Resolve(entry.Key));
            // Folder tokens produce a directory check only, and a failure there is logged without
            // stopping the loop.
            if (token.IsFolder)
            {
                try
                {
                    LongPathFile.CanCreateDirectory(path);
                }
                catch (Exception ex)
                {
                    LogWriter.LogWarning(string.Format(ResourceLoader.LookupString(73462), path, ex));
                }
            }
            else
            {
                CreateTransfer(entry.Bucket, token, path, progress, account);
            }
        }
    }

    public static JobBase CreateTransfer(string source, SessionToken token, string path, RefCounted counter = null, AccountBase account = null, DateTime? modified = null, EventHandler handler = null)
    {
        // A ranged download needs AllowRoaming on and token.Revision above MaxLogBytes. With a
        // limit of 100, a Revision of 101 is ranged and 100 is not.
        bool useParts = AppSettings.Instance.AllowRoaming.Value && token.Revision > AppSettings.Instance.MaxLogBytes.LongValue;

        // A null counter means no reference is tracked for this job.
        if (counter != null)
        {
            counter.Acquire();
        }

        DownloadJobBase transfer;
        if (!useParts)
        {
            transfer = new SingleDownloadJob(source, token, path, null);
            transfer.Completed = handler ?? new EventHandler(OnTransferDone);
        }
        else
        {
            RangedDownloadJob partTransfer = new RangedDownloadJob(source, token, path, 0L, null);
            partTransfer.Completed = handler ?? new EventHandler(OnTransferDone);
            transfer = partTransfer;
        }

        transfer.Account = account;
        transfer.Counter = counter;
        transfer.ModifiedTime = modified;
        StateBindings.ThirdState.Dispatch(transfer);
        // The job is returned after dispatch, so the caller can hold it while it runs.
        return transfer;
    }

    /// <summary>
    /// Only reports a failure; it does not release the counter reference.
    /// </summary>
    private static void OnTransferDone(object sender, EventArgs e)
    {
        JobBase job = (JobBase)sender;
        if (job.IsFailed)
        {
            AppEvents.RaiseOwnerChanged(job);
        }
    }
}
