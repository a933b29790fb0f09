/*
 * Loads and saves a JSON page cache for a bucket folder, either as a hashed file under the app
 * data folder or as a file in the remote folder itself, while sending throttled status text and
 * error nodes to subscribers. ExecuteTransfer and PushFile are the entry points: options.e false
 * makes both do nothing, and options.f picks remote over local. The remote route stages data in a
 * temp file, starts a background job, and blocks on a ManualResetEvent until that job's callback
 * signals it. The running inner job is kept in currentJob so Suspend and Resume reach it, and
 * status text and its timestamp share one lock.
 */
using System;
using System.IO;
using System.Threading;
using cylelin.lib;

internal abstract class JobBase2 : ProgressCopier
{
    public event EventHandler<NodeEventArgs> ErrorRaised;
    public event EventHandler StatusChanged;
    /// <summary>
    /// Latest status text, written on every SetStatus call and guarded by statusLock.
    /// </summary>
    private string status;
    /// <summary>
    /// Time of the last raised StatusChanged, guarded by statusLock; IsStale compares against it.
    /// </summary>
    private DateTime lastStatusTime;
    private readonly object statusLock;
    protected readonly EntryAttributes options;
    protected readonly string KeyPrefix;
    protected readonly string KeySuffix;
    /// <summary>
    /// Inner download or upload job set during ExecuteTransfer or PushFile; Suspend and Resume
    /// forward to it when it is not null.
    /// </summary>
    private JobBase currentJob;

    protected override string Label()
    {
        // Returns the newest text even when SetStatus skipped the event for it.
        return this.status;
    }

    /// <summary>
    /// True once more than 500 ms have passed since the last raised status event. For example, an
    /// event at t followed by a call at t+600 ms gives true, and at t+300 ms gives false.
    /// </summary>
    protected bool IsStale
    {
        get
        {
            TimeSpan elapsed = default(TimeSpan);
            bool stale = default(bool);
            object lockObject = this.statusLock;
            bool lockTaken = false;
            try
            {
                // SetStatus reads this property while already holding statusLock; Monitor is
                // reentrant, so the nested Enter on the same thread does not block.
                Monitor.Enter(lockObject, ref lockTaken);
                elapsed = DateTime.Now - this.lastStatusTime;
                stale = elapsed.TotalMilliseconds > 500d;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockObject);
                }
            }
            return stale;
        }
    }

    protected JobBase2(EntryAttributes attributes, string keyPrefix = null, string keySuffix = null)
    {
        // Starting the clock at construction means an unforced SetStatus within 500 ms of creating
        // the job stores text but raises no event.
        this.lastStatusTime = DateTime.Now;
        this.statusLock = new object();
        // A null attributes argument becomes a default EntryAttributes, so options is never null.
        this.options = attributes ?? new EntryAttributes();
        this.KeyPrefix = keyPrefix;
        this.KeySuffix = keySuffix;
    }
    
    /// <summary>
    /// The text is always stored, but StatusChanged is raised only when forced or stale. This
    /// throttles events to about two a second while Label still returns the latest text.
    /// </summary>
    protected void SetStatus(string text, bool force = false)
    {
        object lockObject = this.statusLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(lockObject, ref lockTaken);
            this.status = text;
            if (!force && !this.IsStale)
            {
                return;
            }
            this.lastStatusTime = DateTime.Now;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(lockObject);
            }
        }
        // The handler is copied to a local and invoked after the lock is released, so handlers run
        // without statusLock held.
        EventHandler handler = this.StatusChanged;
        if (handler == null)
        {
            return;
        }
        handler(this, EventArgs.Empty);
    }

    protected void RecordError(Exception exception, string path)
    {
        // ErrorCode gets the exception's full type name. The node raised below is named from
        // Description, not from exception.Message.
        this.ErrorCode = exception.GetType().ToString();
        this.ErrorMessage = exception.Message;
        this.ReportError(this.Description, path);
    }

    protected void ReportError(string message, string path)
    {
        // An empty path gives a leaf with fixed text, a path containing the looked-up marker gives
        // a RootNode, and any other path gives a LeafNode.
        FsNode node = string.IsNullOrEmpty(path) ? new LeafNode(ResourceLoader.LookupString(88428)) : (path.Contains(ResourceLoader.LookupString(88430)) ? new RootNode(path) : new LeafNode(path));
        this.RaiseError(message, node);
    }

    protected void RaiseError(string message, FsNode node)
    {
        // The node is marked High and named before the event check, so with no subscribers it is
        // built and then dropped.
        node.State = Priority.High;
        node.Name = message;
        EventHandler<NodeEventArgs> handler = this.ErrorRaised;
        if (handler == null)
        {
            return;
        }
        handler(this, new NodeEventArgs(node));
    }

    protected bool IsIgnoredFile(SessionToken token)
    {
        // A key ending in either of the two looked-up suffixes counts as ignored.
        return token.Key.EndsWith(ResourceLoader.LookupString(88546)) || token.Key.EndsWith(ResourceLoader.LookupString(88517));
    }

    private string GetCachePath(AccountBase account, BucketEntry entry)
    {
        // With a null account the name falls back to a fixed looked-up text, the host to empty,
        // and the account kind to null, so local caching still gets a stable path.
        string accountName = account?.DisplayName ?? account?.RegionCode ?? ResourceLoader.LookupString(87855);
        string host = account?.CompatibleHost ?? string.Empty;
        string location = string.Format(ResourceLoader.LookupString(87750), accountName, account == null ? null : new AccountType?(account.AccountKind), host, entry.Bucket, entry.FolderPath);
        // The folder identity string is hashed, so different accounts, hosts, buckets or folders
        // map to different cache file names.
        string hash = HashValue.FromText(4, location).HexString;
        string cacheRoot = LongPathFile.Combine(AppSettings.Instance.DataPath, ResourceLoader.LookupString(87730));
        // Without KeyPrefix the file goes in one fixed subfolder; with it, it goes in a
        // KeyPrefix-named folder under a second fixed subfolder.
        string folder = string.IsNullOrEmpty(this.KeyPrefix) ? LongPathFile.Combine(cacheRoot, ResourceLoader.LookupString(87723)) : LongPathFile.Combine(LongPathFile.Combine(cacheRoot, ResourceLoader.LookupString(87712)), this.KeyPrefix);
        string prefix = string.IsNullOrEmpty(this.KeySuffix) ? ResourceLoader.LookupString(87703) : this.KeySuffix;
        return LongPathFile.Combine(folder, prefix + ResourceLoader.LookupString(87710) + hash + ResourceLoader.LookupString(87708));
    }

    private PageCache LoadLocalCache(AccountBase account, BucketEntry entry)
    {
        try
        {
            string path = this.GetCachePath(account, entry);
            // A missing file is not an error: the caller gets an empty cache.
            if (LongPathFile.FileExists(path))
            {
                this.SetStatus(ResourceLoader.LookupString(87254), true);
                return PageCache.FromJson(LongPathFile.ReadAllText(path));
            }
            return new PageCache();
        }
        catch (Exception exception)
        {
            this.LogError(exception.Message);
            return new PageCache();
        }
    }

    private void SaveLocalCache(AccountBase account, BucketEntry entry, PageCache cache)
    {
        FileLock tempFile = null;
        try
        {
            string path = this.GetCachePath(account, entry);
            string directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                LongPathFile.CanCreateDirectory(directory);
            }
            this.SetStatus(ResourceLoader.LookupString(87203), true);
            // The JSON is written to a temp file first and then copied over the target with
            // overwrite, so the cache file is replaced only after a complete write.
            tempFile = new FileLock(LongPathFile.GetTempFileName());
            try
            {
                LongPathFile.WriteAllText(tempFile.DirectoryPath, cache.ToJson());
                LongPathFile.CopyFile(tempFile.DirectoryPath, path, true);
                this.SetStatus(ResourceLoader.LookupString(87181), true);
            }
            catch (Exception innerException)
            {
                this.LogError(innerException.Message);
            }
        }
        catch (Exception exception)
        {
            this.LogError(exception.Message);
        }
        finally
        {
            // The temp file's FileLock is disposed on every route, including when writing or
            // copying failed.
            tempFile?.Dispose();
        }
    }

    /// <summary>
    /// Throws when the check cannot run or IsSuccessful is unset. The token is assigned even when the method
    /// returns false.
    /// </summary>
    private static bool TryFindRemote(AccountBase account, BucketEntry entry, string fileName, out SessionToken token)
    {
        string path = StringUtil.AppendSlash(entry.FolderPath) + fileName;
        ItemVerifier verifier = new ItemVerifier(entry.Bucket, path, null)
        {
            Account = account
        };
        if (!WorkerPool.TryExecute(verifier) || !verifier.IsSuccessful)
        {
            throw new Exception(verifier.Description);
        }
        // The token is built before the success checks; Revision holds the remote content length.
        token = new SessionToken(path)
        {
            Revision = verifier.Result.ContentLength
        };
        // A file is passed over when its encoding is one ModeConverter supports and its content is
        // not public.
        bool skip = ModeConverter.IsSupported(verifier.Result.ContentEncoding) && !verifier.Result.ContentInfo.IsPublic;
        if (!verifier.Succeeded || skip)
        {
            return false;
        }
        return true;
    }

    protected PageCache ExecuteTransfer(AccountBase account, BucketEntry entry)
    {
        if (!this.options.e)
        {
            return new PageCache();
        }
        if (!this.options.f)
        {
            return this.LoadLocalCache(account, entry);
        }
        PageCache result;
        try
        {
            // The second file name is tried only when the first check returns false. A throw from
            // either check lands in the catch below and yields an empty cache.
            if (!TryFindRemote(account, entry, ResourceLoader.LookupString(86851), out SessionToken token) && !TryFindRemote(account, entry, ResourceLoader.LookupString(86916), out token))
            {
                result = new PageCache();
            }
            else
            {
                string tempPath = LongPathFile.GetTempFileName();
                ManualResetEvent done = new ManualResetEvent(false);
                // Assigning currentJob here lets Suspend and Resume reach the download while this
                // thread waits on done.
                this.currentJob = ItemTransfer.CreateTransfer(entry.Bucket, token, tempPath, new Progress
                {
                    o = true
                }, account, null, delegate(object sender, EventArgs args)
                {
                    JobBase cancellable = (JobBase)sender;
                    cancellable.RunOnDispatcher(delegate
                    {
                        try
                        {
                            // On an unsuccessful transfer the job is reset and a FileLock on the
                            // temp path is disposed before the wait is released.
                            if (!cancellable.IsSuccessful)
                            {
                                cancellable.Initialize();
                                new FileLock(tempPath).Dispose();
                            }
                        }
                        finally
                        {
                            // Setting done in finally wakes the waiting thread even if the cleanup
                            // above throws.
                            done.Set();
                        }
                    });
                });
                this.SetStatus(ResourceLoader.LookupString(86653), true);
                // Blocks the calling thread until the transfer callback runs on the dispatcher.
                done.WaitOne();
                // A stop or cancel (IsStopping) gives an empty cache and no error; IsFailed reports Description.
                if (this.currentJob.IsStopping)
                {
                    result = new PageCache();
                }
                else if (this.currentJob.IsFailed)
                {
                    result = this.FailWithEmpty(this.currentJob.Description);
                }
                else if (!LongPathFile.FileExists(tempPath))
                {
                    // A finished job that left no temp file is logged with a fixed message and
                    // returns an empty cache.
                    result = this.FailWithEmpty(ResourceLoader.LookupString(86609));
                }
                else
                {
                    result = this.LoadFromFile(tempPath);
                }
            }
        }
        catch (Exception exception)
        {
            result = this.FailWithEmpty(exception.Message);
        }
        return result;
    }

    private PageCache FailWithEmpty(string message)
    {
        this.LogError(message);
        return new PageCache();
    }

    private PageCache LoadFromFile(string path)
    {
        // The FileLock on the downloaded file is disposed after reading, whether or not parsing
        // throws.
        FileLock file = new FileLock(path);
        try
        {
            this.SetStatus(ResourceLoader.LookupString(86375), true);
            return PageCache.FromJson(LongPathFile.ReadAllText(file.DirectoryPath));
        }
        finally
        {
            file?.Dispose();
        }
    }

    protected void PushFile(AccountBase account, BucketEntry entry, PageCache cache)
    {
        string remotePath = null;
        ValidationCache validation = null;
        if (!this.options.e)
        {
            return;
        }
        if (!this.options.f)
        {
            this.SaveLocalCache(account, entry, cache);
            return;
        }
        FileLock tempFile = null;
        ManualResetEvent done = null;
        bool handedOver = false;
        try
        {
            tempFile = new FileLock(LongPathFile.GetTempFileName());
            remotePath = StringUtil.AppendSlash(entry.FolderPath) + ResourceLoader.LookupString(86134);
            // The ValidationCache is handed to the upload; its HasReferences is checked below to
            // choose between waiting and releasing the temp file.
            validation = new ValidationCache
            {
                State = 1
            };
            this.SetStatus(ResourceLoader.LookupString(86122), true);
            // The JSON is in the temp file and done exists before the upload starts: TryStart
            // sends no missing file, and its callback sets done.
            LongPathFile.WriteAllText(tempFile.DirectoryPath, cache.ToJson());
            done = new ManualResetEvent(false);
            if (BackgroundJobs.TryStart(entry.Bucket, remotePath, tempFile.DirectoryPath, null, null, account, validation, true, true, delegate(object sender, EventArgs args)
            {
                // The callback records the finishing job, so the IsFailed check after the wait
                // reads the upload that just ended.
                this.currentJob = (JobBase)sender;
                try
                {
                    ((JobBase)sender).RunOnDispatcher(tempFile.Dispose);
                }
                finally
                {
                    done.Set();
                }
            }, true))
            {
                this.SetStatus(ResourceLoader.LookupString(86033), true);
                // From here on the temp file belongs to the upload callback or the branch below,
                // so the finally block must not dispose it.
                handedOver = true;
                // When no reference was taken and done is not yet signalled, the temp file is
                // released here and no wait happens.
                if (!validation.HasReferences && !done.WaitOne(0))
                {
                    tempFile.Dispose();
                }
                else
                {
                    // done is set in the callback's finally, after currentJob was assigned, so
                    // currentJob is set when this wait returns.
                    done.WaitOne();
                    if (this.currentJob.IsFailed)
                    {
                        this.LogError(this.currentJob.Description);
                    }
                }
            }
            return;
        }
        catch (Exception exception)
        {
            this.LogError(exception.Message);
            return;
        }
        finally
        {
            // When TryStart returned false or an exception came before hand-over, the temp file is
            // released here.
            if (!handedOver)
            {
                FileLock pending = tempFile;
                if (pending != null)
                {
                    pending.Dispose();
                }
            }
        }
    }

    public override void Suspend()
    {
        base.Suspend();
        // Copying currentJob to a local means the null check and the call use the same job.
        JobBase job = this.currentJob;
        if (job == null)
        {
            return;
        }
        job.Suspend();
    }

    public override void Resume()
    {
        base.Resume();
        JobBase job = this.currentJob;
        if (job == null)
        {
            return;
        }
        job.Resume();
    }
}
