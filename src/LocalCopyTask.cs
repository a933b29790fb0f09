/*
 * Packs a source file into a temporary compressed file and records how it was packed as FlagState
 * metadata, which later becomes a request header. ResetCounters drives the work. It loads the
 * stored options for the bucket and object key, hashes the current target file into Content, and
 * then RunMode picks either a Zip archive (FetchRemote) or a GZip stream (CopyLocal). Each of
 * those writes to a fresh temp path and, on success, sets Metadata and IsReady. WriteHeader checks
 * that metadata before emitting headers, and Reset with SwitchPath points TargetPath back at the
 * source and clears the packing state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Ionic.Zlib;

internal abstract class LocalCopyTask : ProgressCopier
{
    public long Size;
    public long Offset;
    public long Limit;
    public bool IsRunning;
    public bool IsRequested;
    protected bool IsLoading;
    protected bool IsSaving;
    protected bool IsOpen;
    protected bool IsLocked;
    protected bool IsBusy;
    public bool IsReady;
    public bool IsActive;
    public FlagState Metadata;
    public HashValue Content;
    public string SourcePath;

    /// <summary>
    /// Session that dispatched callbacks are deferred through. IsFinished also waits until it has
    /// no active items.
    /// </summary>
    public SyncSession Worker = new SyncSession();
    protected string Title = string.Empty;
    private RecordPayload options = new RecordPayload();
    /// <summary>
    /// Static, so one lock is shared by every instance. When CheckSignature is off, it lets only
    /// one task at a time run RunMode.
    /// </summary>
    private static readonly object syncRoot = new object();

    protected LocalCopyTask()
    {
    }

    /// <summary>
    /// The open/locked pair is checked before IsBusy, and it is set only while a packing method
    /// runs. IsBusy is set only during the Zip check. Null is returned when none of these flags is
    /// set, for example while IsLoading is set during hashing.
    /// </summary>
    protected override string Label()
    {
        if (this.IsOpen && !this.IsLocked)
            return ResourceLoader.LookupString(64707) + this.SourcePath;
        if (!this.IsOpen && this.IsLocked)
            return ResourceLoader.LookupString(64689) + this.SourcePath;
        if (this.IsOpen && this.IsLocked)
            return ResourceLoader.LookupString(64446) + this.SourcePath;
        if (this.IsBusy)
            return ResourceLoader.LookupString(64402) + this.SourcePath;
        return null;
    }

    public override bool IsFinished
    {
        get
        {
            // A task counts as finished only when the base reports it and the worker has no
            // active items.
            return base.IsFinished && !this.Worker.HasActiveItems;
        }
    }

    public override void RunOnDispatcher(Action callback)
    {
        // The base dispatcher runs a wrapper, not the callback itself, so the callback always
        // passes through Worker.Defer with this task as its owner.
        base.RunOnDispatcher(() => this.Worker.Defer(this, callback));
    }

    /// <summary>
    /// The job was stopped, not cancelled: it runs again later, so it is not dropped yet.
    /// </summary>
    public bool WillRetry
    {
        get
        {
            return IsStopping && !IsCancelled;
        }
    }

    protected void SetHeader(KeyValuePair<string, string> header)
    {
        this.SetHeader(header.Key, header.Value);
    }

    /// <summary>
    /// A stored header line: the name before the first colon, the value after it.
    /// </summary>
    protected void ApplyHeaderText(string text)
    {
        // For "Content-Type: text/plain" the index is 12, which gives the name "Content-Type" and
        // the value "text/plain". Text with no colon (-1) or starting with one (0) is ignored.
        int index = text.IndexOf(':');
        if (index > 0)
            this.SetHeader(text.Substring(0, index).Trim(), text.Substring(index + 1).Trim());
    }

    public RecordPayload Options
    {
        get
        {
            return this.options;
        }
        set
        {
            this.options = value;
        }
    }

    private static string CreateTempPath(string path)
    {
        try
        {
            // The name combines a hash of the path with a new GUID, so two calls for the same
            // source give different files under DataPath.
            string hash = HashValue.FromText(99, path).HexString;
            return Path.Combine(AppSettings.Instance.DataPath, string.Format(ResourceLoader.LookupString(64390), hash, Guid.NewGuid()));
        }
        catch (Exception ex)
        {
            // Any failure is rethrown as a plain Exception whose message contains the original
            // exception's text.
            throw new Exception(string.Format(ResourceLoader.LookupString(64121), ex));
        }
    }

    /// <summary>
    /// Hides the base method. It returns at once when the file is already packed (IsReady), or when
    /// the stored options carry neither a status nor a message, so no packing is needed.
    /// </summary>
    protected new void ResetCounters()
    {
        if (this.IsReady)
            return;

        Options = RecordPayload.Find(BucketName, ObjectKey);
        if (!Options.HasStatus && !Options.HasMessage)
            return;

        this.IsLoading = true;
        StateBindings.OnMessage(this);
        try
        {
            using (FileStream stream = LongPathFile.OpenReadStream(TargetPath, FileShare.ReadWrite))
            {
                // The hash is taken from TargetPath before packing replaces it. Validate later
                // requires this Content to have a valid length.
                this.Content = this.CreateFileHash(AppSettings.Instance.ColumnCount, stream, this.TargetSize);
            }
            if (!this.Content.HasValidLength)
                throw new Exception(ResourceLoader.LookupString(64070));
        }
        catch (Exception ex)
        {
            this.ErrorTitle = ResourceLoader.LookupString(64061);
            this.ErrorMessage = string.Format(ResourceLoader.LookupString(64044), ex);
            this.LogError(this.ErrorMessage);
            throw;
        }
        finally
        {
            this.IsLoading = false;
        }

        // A cancel during hashing skips packing entirely and leaves IsReady false.
        if (IsCancelled)
            return;

        base.ResetCounters();
        this.BytesDone = 1L;
        // With CheckSignature on, several tasks may pack at once. Otherwise syncRoot serialises
        // packing across all instances.
        if (AppSettings.Instance.CheckSignature.Value)
        {
            this.RunMode(Options.code);
            return;
        }
        lock (syncRoot)
        {
            this.RunMode(Options.code);
        }
    }

    /// <summary>
    /// Mode 0 makes a Zip archive and mode 1 makes a GZip file. For example, Options.code 1 goes to
    /// CopyLocal, and any other value throws.
    /// </summary>
    private void RunMode(int mode)
    {
        if (mode == 0)
        {
            this.FetchRemote();
            return;
        }
        if (mode == 1)
        {
            this.CopyLocal();
            return;
        }
        throw new Exception(ResourceLoader.LookupString(63848));
    }

    public void FetchRemote()
    {
        // Level 0 marks the Zip format. isFirst and isSecond are filled in later from the writer's
        // actual settings.
        FlagState metadata = new FlagState { info = this.Content, level = 0 };
        this.IsOpen = Options.HasStatus;
        this.IsLocked = Options.HasMessage;
        StateBindings.OnMessage(this);
        try
        {
            base.ResetCounters();
            ProgressTimer.Enabled = true;
            // From here on, TargetPath names the temp archive. SwitchPath later restores the
            // source path.
            TargetPath = CreateTempPath(this.SourcePath);
            using (ZipFile writer = new ZipFile())
            {
                writer.CompressionLevel = Options.status;
                // Zip64 is used only when sizes or counts need it.
                writer.UseZip64WhenSaving = Zip64Option.AsNecessary;
                if (!DebugFlags.IsEnabled)
                    writer.Comment = UiText.HelpUrl;
                writer.AlternateEncoding = new UTF8Encoding();
                // UTF-8 is used for entry names only when the default encoding cannot hold them.
                writer.AlternateEncodingUsage = ZipOption.AsNecessary;
                writer.CompressionMethod = CompressionMethod.Deflate;
                // A stored message turns on AES-256 encryption with that text as the password.
                if (Options.HasMessage)
                {
                    writer.Encryption = EncryptionAlgorithm.WinZipAes256;
                    writer.Password = Options.message;
                }
                // Records what the writer will actually do. For example, level 0 with no message
                // gives isFirst false and isSecond false.
                metadata.isFirst = (int)writer.CompressionLevel > 0;
                metadata.isSecond = writer.Encryption != 0;
                // The handler also lets a cancel stop Save part way through.
                writer.SaveProgress += this.OnWriterProgress;
                using (FileStream source = LongPathFile.OpenReadStream(this.SourcePath, FileShare.ReadWrite))
                {
                    metadata.timestamp = source.Length;
                    // The entry takes only the file name, not the folder. Its data is read from
                    // source during Save, which is why Save runs inside the source stream's using
                    // block.
                    writer.AddEntry(LongPathFile.GetFileName(this.SourcePath), source);
                    using (FileStream target = LongPathFile.OpenStream(TargetPath, FileMode.OpenOrCreate))
                    {
                        writer.Save(target);
                    }
                }
            }
            // A cancel returns here. The finally block still resets the flags, but the archive
            // check is skipped and IsReady stays false.
            if (IsCancelled)
                return;
        }
        catch (Exception ex)
        {
            this.ErrorTitle = ResourceLoader.LookupString(63979);
            this.ErrorMessage = string.Format(ResourceLoader.LookupString(63920), ex);
            this.LogError(this.ErrorMessage);
            throw;
        }
        finally
        {
            // Counters, the timer and the open/locked flags are cleared on every exit path.
            // Without this, Label would keep reporting a stale state.
            base.ResetCounters();
            ProgressTimer.Enabled = false;
            this.IsOpen = false;
            this.IsLocked = false;
        }

        this.BytesDone = 1L;
        try
        {
            this.IsBusy = true;
            // Metadata and IsReady are set only after the written archive passes CheckZip, so a
            // failed check leaves the task not ready.
            if (!ZipFile.CheckZip(TargetPath))
                throw new Exception(ResourceLoader.LookupString(63872));
            this.Metadata = metadata;
            this.IsReady = true;
        }
        catch (Exception ex)
        {
            this.ErrorTitle = ResourceLoader.LookupString(63979);
            this.ErrorMessage = string.Format(ResourceLoader.LookupString(63541), ex);
            this.LogError(this.ErrorMessage);
            throw;
        }
        finally
        {
            this.IsBusy = false;
        }
    }

    public void CopyLocal()
    {
        // Level 1 is GZip: it is always compressed (isFirst), and isSecond is never set. Validate
        // accepts level 1 only in this combination.
        FlagState metadata = new FlagState { isFirst = true, info = this.Content, level = 1 };
        this.IsOpen = Options.HasStatus;
        this.IsLocked = Options.HasMessage;
        StateBindings.OnMessage(this);
        try
        {
            base.ResetCounters();
            ProgressTimer.Enabled = true;
            TargetPath = CreateTempPath(this.SourcePath);
            using (FileStream source = LongPathFile.OpenReadStream(this.SourcePath, FileShare.ReadWrite))
            {
                metadata.timestamp = source.Length;
                // The GZipStream wraps the target file stream. Disposing it at the end of the
                // block finishes the compressed output.
                using (GZipStream writer = new GZipStream(LongPathFile.OpenStream(TargetPath, FileMode.OpenOrCreate), CompressionMode.Compress))
                {
                    if (!DebugFlags.IsEnabled)
                        writer.Comment = UiText.HelpUrl;
                    byte[] buffer = new byte[8192];
                    // Cancellation is checked before each read. A 20000-byte file is read as 8192,
                    // 8192 and 3616 bytes, and then a read of 0 ends the loop. BytesDone grows by
                    // each amount.
                    while (!IsCancelled)
                    {
                        int read = source.Read(buffer, 0, buffer.Length);
                        if (read < 1)
                            break;
                        writer.Write(buffer, 0, read);
                        this.BytesDone += read;
                    }
                }
            }
            // A cancel mid-copy leaves a partial temp file and returns without setting Metadata or
            // IsReady.
            if (IsCancelled)
                return;
        }
        catch (Exception ex)
        {
            this.ErrorTitle = ResourceLoader.LookupString(63274);
            this.ErrorMessage = string.Format(ResourceLoader.LookupString(63236), ex);
            this.LogError(this.ErrorMessage);
            throw;
        }
        finally
        {
            base.ResetCounters();
            ProgressTimer.Enabled = false;
            this.IsOpen = false;
            this.IsLocked = false;
        }

        this.BytesDone = 1L;
        this.Metadata = metadata;
        this.IsReady = true;
    }

    /// <summary>
    /// The state needs hasAny, a non-negative timestamp (the source length), and a Content hash
    /// with a valid length. Level 0 then passes with any flags. Level 1 passes only when compressed
    /// and not encrypted, so isFirst true with isSecond true throws, as does any other level.
    /// </summary>
    public static void Validate(FlagState state)
    {
        if (state == null)
            throw new InvalidOperationException(ResourceLoader.LookupString(63174));

        if (state.hasAny && state.timestamp >= 0L && state.info != null && state.info.HasValidLength)
        {
            if (state.level == 0)
                return;
            if (state.level == 1 && state.isFirst && !state.isSecond)
                return;
        }
        throw new InvalidOperationException(ResourceLoader.LookupString(62736));
    }

    public new void WriteHeader()
    {
        // Validate runs outside the try, so its InvalidOperationException reaches the caller
        // unwrapped. Only failures while setting headers are wrapped.
        Validate(this.Metadata);
        try
        {
            this.SetHeader(ResourceLoader.LookupString(72266), this.Metadata.Format());
            if (1 == this.Metadata.level)
                this.SetHeader(ResourceLoader.LookupString(72411), ResourceLoader.LookupString(65812));
        }
        catch (Exception ex)
        {
            throw new Exception(string.Format(ResourceLoader.LookupString(65809), ex));
        }
    }

    /// <summary>
    /// SwitchPath runs first so the target points at the source again. The level is read before
    /// Metadata is cleared, because it decides whether the second header is removed.
    /// </summary>
    public void Reset()
    {
        this.SwitchPath();
        this.RemoveHeader(ResourceLoader.LookupString(66028));
        FlagState metadata = this.Metadata;
        if (metadata != null && metadata.level == 1)
            this.RemoveHeader(ResourceLoader.LookupString(78192));
        this.IsReady = false;
        this.Metadata = null;
        this.Content = null;
    }

    public void SwitchPath()
    {
        // It does nothing when either path is empty, or when the task is initialized and already
        // targets the source.
        if (string.IsNullOrEmpty(TargetPath))
            return;
        if (string.IsNullOrEmpty(this.SourcePath))
            return;
        if (IsInitialized && TargetPath == this.SourcePath)
            return;
        // FileLock is created and disposed on the temp path only when the target differs from the
        // source.
        if (TargetPath != this.SourcePath)
            new FileLock(TargetPath).Dispose();
        TargetPath = this.SourcePath;
        // TargetSize is re-read from the source only if the file exists; otherwise the old size
        // stays.
        if (LongPathFile.FileExists(TargetPath))
            this.TargetSize = LongPathFile.GetFileSize(TargetPath);
    }

    /// <summary>
    /// Headers are added in a fixed order: stored header lines first, then modified time, storage
    /// mode, setting pairs, validation and retention.
    /// </summary>
    protected void ShowInfo(string path)
    {
        this.LoadStoredHeaders();
        this.AddModifiedTime(path);
        this.AddStorageMode();
        this.AddSettingPairs();
        this.ValidateEntries();
        this.AddRetention();
    }

    private void LoadStoredHeaders()
    {
        EnumerableExtensions.ForEach<CacheItem>(CacheFile.Query(0, BucketName, ObjectKey), this.ApplyStoredHeader);
    }

    private void AddModifiedTime(string path)
    {
        if (string.IsNullOrEmpty(path))
            return;
        if (!LongPathFile.FileExists(path))
            return;
        this.SetHeader(ResourceLoader.LookupString(78101), ClockSync.ToLocalUtcString(LongPathFile.GetLastWriteTime(path)));
    }

    private void AddStorageMode()
    {
        if (this.IsRequested)
            return;
        // Only the first cached kind-4 item is used, and its selection is converted to text. The
        // step is skipped when IsRequested is set.
        CacheItem item = CacheFile.Query(4, BucketName, ObjectKey).FirstOrDefault();
        if (item != null)
            this.SetHeader(ResourceLoader.LookupString(78325), ModeConverter.ToText(((SelectorValue)item).Selected));
    }

    private void AddSettingPairs()
    {
        CacheItem[] items = CacheFile.Query(1, BucketName, ObjectKey);
        // Each kind-1 item is cast with as to EncodedSettingPair. No header is written when there
        // are no items.
        SettingPair[] pairs = items.Select(item => (item as EncodedSettingPair).Pair).ToArray();
        if (pairs.Any())
            this.SetHeader(ResourceLoader.LookupString(78289), new SettingPairSet(pairs).ToJoinedText());
    }

    private void AddRetention()
    {
        CacheItem[] items = CacheFile.Query(5, BucketName, ObjectKey);
        // Only the first kind-5 item is used. A Mode of 0 skips every retention header, but legal
        // hold is still checked.
        BitTable table = items.Select(item => (BitTable)item).FirstOrDefault();
        if (table != null)
        {
            if (table.Mode != 0)
            {
                this.SetHeader(ResourceLoader.LookupString(78263), ResultKindTable.Instance[table.Mode]);
                // The fixed date, the day count and the year count all write the same header name,
                // in that order. RetainDays 30, for example, gives the current time plus 30 days
                // in ISO UTC form.
                if (DateTime.MinValue != table.RetainUntil)
                    this.SetHeader(ResourceLoader.LookupString(77522), ClockSync.FormatIsoUtc(table.RetainUntil));
                if (table.RetainDays > 0)
                    this.SetHeader(ResourceLoader.LookupString(77522), ClockSync.FormatIsoUtc(DateTime.Now.AddDays(table.RetainDays)));
                if (table.RetainYears > 0)
                    this.SetHeader(ResourceLoader.LookupString(77522), ClockSync.FormatIsoUtc(DateTime.Now.AddYears(table.RetainYears)));
            }
            if (table.LegalHold)
                this.SetHeader(ResourceLoader.LookupString(77486), ResourceLoader.LookupString(77032));
        }
    }

    protected void ReadFrom(long offset)
    {
        // This only runs when the bucket has locking enabled. With no target path, a fixed value
        // is written instead of a hash.
        if (!ItemLoader.Instance.Lookup(Account, BucketName).LockEnabled)
            return;
        if (string.IsNullOrEmpty(TargetPath))
        {
            this.SetHeader(ResourceLoader.LookupString(76992), ResourceLoader.LookupString(76980));
            return;
        }

        this.IsLoading = true;
        try
        {
            using (FileStream stream = LongPathFile.OpenReadStream(TargetPath, FileShare.ReadWrite))
            {
                // Hashing starts at the given offset. The result goes into the header as Base64,
                // and failures report the path, offset and size.
                stream.Position = offset;
                this.SetHeader(ResourceLoader.LookupString(76992), this.CreateFileHash(99, stream, this.TargetSize).Base64String);
            }
        }
        catch (Exception ex)
        {
            this.ErrorTitle = ResourceLoader.LookupString(76971);
            this.ErrorMessage = string.Format(ResourceLoader.LookupString(76241), TargetPath, offset, this.TargetSize, ex);
            this.LogError(this.ErrorMessage);
            throw;
        }
        finally
        {
            this.IsLoading = false;
        }
    }

    public override void Initialize()
    {
        // Guarded by IsInitialized so the worker is started only once.
        if (IsInitialized)
            return;

        base.Initialize();
        // The worker is started before RunOnDispatcher, which routes SwitchPath through
        // Worker.Defer.
        this.Worker.Start();
        this.RunOnDispatcher(this.SwitchPath);
        if (this.Worker.HasTitle)
        {
            StateBindings.FirstState.Dispatch(new ConnectionChecker(BucketName, ObjectKey, this.Worker.Title));
            // The pending title is dispatched once in a ConnectionChecker and then cleared.
            this.Worker.Title = null;
        }
    }

    private void OnWriterProgress(object sender, SaveProgressEventArgs e)
    {
        // Progress follows the writer's byte count. Setting e.Cancel from IsCancelled is what
        // stops a Zip save.
        this.BytesDone = e.BytesTransferred;
        e.Cancel = IsCancelled;
    }

    private void ApplyStoredHeader(CacheItem item)
    {
        // Each stored item is cast with as to Base64Settings, and its header line is split at the
        // first colon.
        this.ApplyHeaderText((item as Base64Settings).Header);
    }
}
