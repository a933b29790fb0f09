/*
 * Sends one byte range of a file as a part of a multi-part upload whose parts all share one Worker
 * object. Under a lock on Worker, the first part to run decides whether the upload is locked. It
 * then either starts the upload through a SegmentDownload to get Worker.Title or, when a title
 * already exists, loads the parts already listed, and ranges already recorded are skipped. Each
 * part sends its range through base.Execute, and its Completed handler records the returned Title
 * in Worker. When Worker reports every part present, that part sends the finishing request, tried
 * up to three times, and Finished runs once for the whole file.
 */
using System;
using System.IO;
using System.Linq;

internal sealed class SharedDownload : FileDownloadBase
{
    private bool isHashing;

    public EventHandler Finished;

    protected override string Label()
    {
        if (base.Label() != null)
            return base.Label();

        // isHashing is true only while ComputeLocalHash runs; IsLoading is set by base.Execute
        // while it hashes the range.
        if (this.isHashing)
            return ResourceLoader.LookupString(65297) + this.SourcePath;

        if (!this.IsLoading)
            return string.Format(ResourceLoader.LookupString(65286), new object[] { this.Size, Offset, this.SourcePath, BucketName, ObjectKey });

        return string.Format(ResourceLoader.LookupString(65504), this.Size, Offset, this.SourcePath);
    }

    public override bool IsFinished
    {
        get
        {
            return this.Pool.IsStopping || this.Worker.IsBusy;
        }
    }

    public SharedDownload(string bucket, string key, string file, long resumeOffset, long totalSize, long size, long offset, long limit)
    {
        BucketName = bucket;
        ObjectKey = key;
        TargetPath = file;
        this.ResumeOffset = resumeOffset;
        this.TotalBytes = totalSize;
        this.Size = size;
        Offset = offset;
        Limit = limit;
        this.Completed += new EventHandler(this.OnPartCompleted);
    }

    public override void Execute()
    {
        if (this.IsReady)
        {
            LocalCopyTask.Validate(this.Metadata);
        }

        lock (this.Worker)
        {
            // IsPinned makes this block run once per Worker: the first part to take the lock
            // decides IsLocked from its own IsPrepared, and every later part follows that choice.
            if (!this.Worker.IsPinned)
            {
                this.Worker.IsLocked = !this.IsPrepared;
                this.Worker.IsPinned = true;

                if (this.Worker.IsLocked)
                    this.LogSummary(string.Concat(new string[] { ResourceLoader.LookupString(65468), BucketName, ResourceLoader.LookupString(65440), ObjectKey, ResourceLoader.LookupString(65454) }));
            }

            if (this.Worker.IsLocked)
                return;

            // Setup runs while the lock is held, so other parts wait here until Title is known; if
            // it throws, IsEnabled stays false and the next part to enter repeats it.
            if (!this.Worker.IsEnabled)
            {
                if (string.IsNullOrEmpty(this.Worker.Title))
                {
                    StateBindings.OnMessage(this);
                    this.Worker.SetOwner(this.Info);
                    this.InitiateUpload();
                }
                else
                {
                    // Parts the fetcher lists are recorded in Worker, so ContainsEntry skips them
                    // below.
                    foreach (ItemRecord2 entry in this.ListUploadedParts())
                    {
                        this.Worker.AddEntry(entry);
                    }
                }

                this.Worker.IsEnabled = true;
            }
        }

        // Worker.Priority holds the Stage the initiating request ended in, or this part's Stage if
        // hashing was cancelled; 3 calls Initialize and 2 copies into Stage, both returning
        // without sending.
        if (3 == this.Worker.Priority)
        {
            this.Initialize();
            return;
        }

        if (2 == this.Worker.Priority)
        {
            this.Stage = 2;
            return;
        }

        if (string.IsNullOrEmpty(this.Worker.Title))
            throw new Exception(ResourceLoader.LookupString(65103));

        // A range already in Worker, from the listing or from RegisterPart, is not sent again.
        if (this.Worker.ContainsEntry(this.Size, this.TotalBytes))
            return;

        // TryStartAlone clears these part parameters before the finishing request.
        this.SetParameter(ResourceLoader.LookupString(65271), this.Size.ToString());
        this.SetParameter(ResourceLoader.LookupString(65274), this.Worker.Title);

        this.Begin();

        if (TertiaryEntries.Any())
        {
            this.ReportTertiary(TertiaryEntries.First());
        }

        base.Execute();

        if (IsCancelled)
            return;

        this.LogSummary(string.Format(ResourceLoader.LookupString(64484), this.Size) + string.Format(ResourceLoader.LookupString(64452), new object[] { Offset, this.SourcePath, BucketName, ObjectKey }));
    }

    private void InitiateUpload()
    {
        // A null hash, when IsBlocked is false or hashing failed, only means SegmentDownload adds
        // no hash header.
        HashValue hash = this.ComputeLocalHash();

        if (IsCancelled)
        {
            // Cancellation during hashing still sets Priority, so later parts act on this part's
            // Stage.
            this.Worker.Priority = this.Stage;
            return;
        }

        SegmentDownload request = new SegmentDownload(BucketName, ObjectKey, TargetPath, this.SourcePath, this.TotalBytes, hash, null)
        {
            Account = this.Account,
            Info = this.Info,
            Conditions = this.Conditions
        };

        if (this.IsReady)
        {
            request.Metadata = this.Metadata;
            request.WriteHeader();
        }

        request.Execute();

        this.Worker.Title = request.Worker.Title;
        this.Worker.SetVisibility(request.LogsStart);
        this.Worker.Priority = request.Stage;
    }

    private HashValue ComputeLocalHash()
    {
        if (!IsBlocked)
            return null;

        // While hashing, TotalBytes holds the whole file's size rather than this part's; the
        // finally restores the part's value even when opening or hashing throws.
        long previousSize = this.TotalBytes;
        this.TotalBytes = LongPathFile.GetFileSize(TargetPath);
        this.isHashing = true;

        try
        {
            using (FileStream stream = LongPathFile.OpenReadStream(TargetPath, FileShare.ReadWrite))
            {
                // Hashes the whole file from position 0, always with the kind taken from
                // ColumnCount, whatever SignPayload is.
                return this.CreateFileHash(AppSettings.Instance.ColumnCount, stream, stream.Length);
            }
        }
        catch (Exception ex)
        {
            this.ErrorTitle = ResourceLoader.LookupString(64192);
            this.ErrorMessage = string.Format(ResourceLoader.LookupString(63614), TargetPath, ex);
            this.LogError(this.ErrorMessage);
        }
        finally
        {
            this.isHashing = false;
            this.TotalBytes = previousSize;
        }

        return null;
    }

    private ItemRecord2[] ListUploadedParts()
    {
        EntryListFetcher fetcher = new EntryListFetcher(BucketName, ObjectKey, this.Worker.Title) { Account = this.Account };

        if (!WorkerPool.TryExecute(fetcher))
        {
            this.ErrorTitle = fetcher.ErrorTitle;
            this.ErrorMessage = fetcher.ErrorMessage;
            // On failure the fetcher's error is kept and no entries are added, so ContainsEntry
            // skips nothing.
            return new ItemRecord2[0];
        }

        return fetcher.Results;
    }

    private void OnPartCompleted(object sender, EventArgs e)
    {
        try
        {
            this.RegisterPart((SharedDownload)sender);
        }
        catch (Exception ex)
        {
            this.ErrorTitle = ResourceLoader.LookupString(63498);
            this.ErrorMessage = ex.Message;

            lock (this.Pool)
            {
                // Stage 4 is written under the Pool lock and only if not cancelled, the same lock
                // TryStartAlone holds for Stage 5, so the two writes never interleave.
                if (!IsCancelled)
                    this.Stage = 4;
            }

            this.LogError(string.Format(ResourceLoader.LookupString(63459), ex));
        }
        finally
        {
            if (!this.WillRetry)
                this.Worker.Detach(this);

            this.Worker.Schedule(this);

            // The last part to leave an upload that did not complete lets go of the file.
            if (!this.Worker.HasActiveItems)
                this.NotifyCompleted();
        }
    }

    private void RegisterPart(SharedDownload part)
    {
        // Failed parts and locked uploads record nothing; the rest is decided under the Worker
        // lock.
        if (!part.IsSuccessful)
            return;

        if (this.Worker.IsLocked)
            return;

        lock (this.Worker)
        {
            if (IsCancelled || this.Worker.IsStarted)
                return;

            // Revision 0 means no job has claimed the finish yet; once job 7 sets Revision to 7,
            // job 9 returns here while job 7 goes on.
            if (this.Worker.Revision > 0 && JobId != this.Worker.Revision)
                return;

            // Records this range with the Title that base.Execute read from the part's response
            // header.
            this.Worker.AddEntry(new ItemRecord2(this.Size, this.TotalBytes, part.Title));

            if (!this.Worker.IsComplete)
                return;

            // Claiming Revision before sending makes this job the only one that sends the
            // finishing request.
            this.Worker.Revision = JobId;
            this.Stage = 1;
            StateBindings.OnMessage(this);

            // At most three attempts; the short-circuit stops at the first success, and a cancel
            // between attempts stops further tries.
            bool started = this.TryStartAlone()
                || (!IsCancelled && this.TryStartAlone())
                || (!IsCancelled && this.TryStartAlone());

            if (!started)
            {
                if (!IsCancelled)
                    this.Stage = 4;
                return;
            }

            this.IsActive = true;
            // NotifyCompleted locks Worker again; C# locks are reentrant, so this thread's nested
            // lock does not block.
            this.NotifyCompleted();
        }
    }

    /// <summary>
    /// The upload is complete, or its last part has left it: the handler the parts were queued with
    /// runs once, for the whole file, and no part completes the upload after that.
    /// </summary>
    private void NotifyCompleted()
    {
        lock (this.Worker)
        {
            if (this.Worker.IsStarted)
                return;
            this.Worker.Start();
        }
        // The handler is swapped out atomically and called outside this method's lock; on the
        // RegisterPart path the caller's Worker lock is still held during the call.
        EventHandler handler = System.Threading.Interlocked.Exchange(ref this.Finished, null);
        if (handler != null)
            handler(this, EventArgs.Empty);
    }

    protected bool TryStartAlone()
    {
        this.LogSummary(string.Concat(new string[] { ResourceLoader.LookupString(63360), BucketName, ResourceLoader.LookupString(63046), ObjectKey, ResourceLoader.LookupString(63044), this.Worker.Title, ResourceLoader.LookupString(62713) }));

        // Headers and query parameters of the part request are dropped, so only Title goes with
        // the body built by Worker.Describe.
        this.ResetHeaders();
        this.QueryParameters.Clear();
        this.SetParameter(ResourceLoader.LookupString(62078), this.Worker.Title);

        try
        {
            this.SendAndRead(this.Worker.Describe(), new int?(-1));
        }
        catch (Exception ex)
        {
            this.ErrorTitle = ResourceLoader.LookupString(62055);
            this.ErrorMessage = string.Format(ResourceLoader.LookupString(62038), BucketName, ObjectKey, ex);
            this.LogError(this.ErrorMessage);
            // Returning false instead of throwing lets RegisterPart try again.
            return false;
        }

        this.LogSummary(ResourceLoader.LookupString(60369) + BucketName + ResourceLoader.LookupString(63046) + ObjectKey);

        lock (this.Pool)
        {
            if (IsCancelled)
                return false;

            this.Stage = 5;
        }

        return true;
    }
}
