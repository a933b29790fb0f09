/*
 * Walks a set of source paths and reports, through two handler fields, where each item lands under
 * a target folder. Execute fetches encryption conditions once, and then ProcessEntries recurses
 * into directories, building each target path from the parent target and the entry's name. A
 * directory that cannot be walked is wrapped in a separate job that describes the failure and is
 * handed to StateBindings.OnMessage. That job gets the same account, counter, info, conditions and
 * handlers.
 */
using System;

internal sealed class FileSyncJob : JobBase
{
    public EventHandler<DetailedTextEventArgs> ItemCompleted;
    public EventHandler<DetailedTextEventArgs> ItemFailed;
    private readonly string targetFolder;
    private readonly string[] sourcePaths;
    protected override string Label()
    {
        return ResourceLoader.LookupString(73322);
    }
    public FileSyncJob(string connectionName, string targetFolder, string[] sourcePaths)
    {
        BucketName = connectionName;
        this.targetFolder = targetFolder;
        this.sourcePaths = sourcePaths;
    }
    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        // Conditions must be loaded before the walk, because the job built for a failed directory
        // copies them.
        LoadContent();
        ProcessEntries(targetFolder, sourcePaths);
    }
    private void ProcessEntries(string folder, string[] entries)
    {
        // Checked on entry and before every entry, so a stop takes effect between items at any
        // depth of the recursion.
        if (IsStopping)
        {
            return;
        }
        string targetPrefix = StringUtil.AppendSlash(folder);
        foreach (string sourcePath in entries)
        {
            if (IsStopping)
            {
                return;
            }
            // For folder F and source S, the target is F with a trailing slash added by
            // AppendSlash, followed by the file name LongPathFile.GetFileName gives for S.
            string targetPath = targetPrefix + LongPathFile.GetFileName(sourcePath);
            if (!LongPathFile.IsDirectory(sourcePath))
            {
                if (ItemCompleted != null)
                {
                    ItemCompleted(this, new DetailedTextEventArgs
                    {
                        Text = targetPath,
                        Description = sourcePath
                    });
                }
                continue;
            }

            LogSummary(ResourceLoader.LookupString(73410) + sourcePath);
            // A directory is reported through ItemFailed before its contents, and its contents are
            // then walked with its own target path as the new folder.
            if (ItemFailed != null)
            {
                ItemFailed(this, new DetailedTextEventArgs
                {
                    Text = targetPath,
                    Description = sourcePath
                });
            }
            try
            {
                ProcessEntries(targetPath, LongPathFile.GetAllEntries(sourcePath));
            }
            catch (Exception ex)
            {
                // Any exception thrown while walking this directory lands here, including one
                // raised by a handler for an entry directly inside it, and the loop then moves on.
                // The new job gets the parent prefix and this single source, so its target for the
                // directory matches targetPath.
                FileSyncJob retryJob = new FileSyncJob(BucketName, targetPrefix, new string[1] { sourcePath })
                {
                    Account = Account,
                    Counter = Counter,
                    Info = Info,
                    Conditions = Conditions,
                    ItemFailed = ItemFailed,
                    ItemCompleted = ItemCompleted
                };
                retryJob.Stage = 4;
                retryJob.ErrorCode = ex.GetType().ToString();
                retryJob.ErrorMessage = ex.Message;
                FileSyncJob failedJob = retryJob;
                LogError(ResourceLoader.LookupString(72999) + sourcePath + ResourceLoader.LookupString(72968) + failedJob.ErrorMessage + ResourceLoader.LookupString(73207));
                global::StateBindings.OnMessage(failedJob);
            }
        }
    }
    /// <summary>
    /// Fetched at most once per job and only when encryption is enabled; a failed fetch leaves
    /// Conditions null.
    /// </summary>
    private void LoadContent()
    {
        if (AppSettings.Instance.Encrypted.Value && Conditions == null)
        {
            ContentRequest request = new ContentRequest(BucketName)
            {
                Account = Account
            };
            if (WorkerPool.TryExecute(request))
            {
                Conditions = request.Content;
            }
        }
    }
}
