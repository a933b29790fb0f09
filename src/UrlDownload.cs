/// <summary>
/// Sends one whole local file in a single request through base.Execute, with SourcePath and
/// TargetPath both set to that file and ResumeOffset left at zero. Execute returns early for
/// unprepared tasks. It sets TotalBytes from metadata or the file, prepares counters and headers,
/// then sends and, unless cancelled, calls SwitchPath.
/// </summary>
internal sealed class UrlDownload : FileDownloadBase
{
    protected override string Label()
    {
        if (base.Label() != null)
            return base.Label();

        if (!this.IsLoading)
            return ResourceLoader.LookupString(52099) + this.SourcePath + ResourceLoader.LookupString(51751) + BucketName + ResourceLoader.LookupString(51744) + ObjectKey;

        return ResourceLoader.LookupString(51758) + this.SourcePath;
    }

    public UrlDownload(string bucket, string key, string file)
    {
        BucketName = bucket;
        ObjectKey = key;
        this.SourcePath = file;
        TargetPath = file;
        // A size read failure is ignored here; Execute reads the size again before sending.
        try
        {
            this.TotalBytes = LongPathFile.GetFileSize(file);
        }
        catch { }
    }

    public override void Execute()
    {
        if (this.IsReady)
        {
            LocalCopyTask.Validate(this.Metadata);
        }

        this.Begin();

        if (!this.IsPrepared)
        {
            this.LogSummary(string.Concat(new string[] { ResourceLoader.LookupString(49604), BucketName, ResourceLoader.LookupString(49582), ObjectKey, ResourceLoader.LookupString(49579) }));
            return;
        }

        this.IsActive = true;

        StateBindings.OnMessage(this);

        // With metadata present, its timestamp field is used as the size; otherwise the size of
        // SourcePath is used.
        this.TotalBytes = this.IsReady ? this.Metadata.timestamp : LongPathFile.GetFileSize(this.SourcePath);

        // An empty file without metadata skips the counters, and since base.Execute hashes only
        // when TotalBytes > 0, it goes out with ContentLength 0.
        if (this.IsReady || this.TotalBytes > 0L)
        {
            try
            {
                this.ResetCounters();
            }
            catch
            {
                // A failing ResetCounters resets the task before the exception propagates.
                this.Reset();
                throw;
            }

            if (IsCancelled)
                return;

            if (this.IsReady)
            {
                // TotalBytes is read again after WriteHeader, so the length base.Execute checks
                // against the file and sends as ContentLength is the file's size at that point.
                this.WriteHeader(); this.TotalBytes = LongPathFile.GetFileSize(TargetPath);
            }
        }

        this.SetHeader(ResourceLoader.LookupString(49543), DefaultValues.GetContentType(ObjectKey));

        this.ShowInfo(this.SourcePath);

        base.Execute();

        if (IsCancelled)
            return;

        this.SwitchPath();

        this.LogSummary(string.Concat(new string[] { ResourceLoader.LookupString(49544), this.SourcePath, ResourceLoader.LookupString(49251), BucketName, ResourceLoader.LookupString(49582), ObjectKey }));
    }

    public override string ToString()
    {
        return ResourceLoader.LookupString(49300) + TargetPath + ResourceLoader.LookupString(65384) + BucketName + ResourceLoader.LookupString(65353) + ObjectKey;
    }
}
