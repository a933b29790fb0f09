/// <summary>
/// Sends a single request with no body for a bucket and key, and stores the text read from the
/// response in Worker.Title. SharedDownload runs it once to get that title before any part is sent.
/// The constructor turns an optional hash and optional header pairs into request headers.
/// </summary>
internal sealed class SegmentDownload : LocalCopyTask
{
    protected override string Label()
    {
        if (base.Label() != null)
            return base.Label();

        if (TargetPath != null)
            return ResourceLoader.LookupString(51458) + BucketName + ResourceLoader.LookupString(51676) + ObjectKey;

        return ResourceLoader.LookupString(51674) + BucketName + ResourceLoader.LookupString(51676) + ObjectKey;
    }

    public SegmentDownload(string bucket, string key, string file, string sourcePath, long totalSize, HashValue hash, SettingPair[] headers)
    {
        BucketName = bucket;
        ObjectKey = key;
        TargetPath = file;
        this.SourcePath = sourcePath;
        this.TotalBytes = totalSize;

        // A null or empty hash adds no header, as happens when ComputeLocalHash returns null.
        if (!HashValue.IsNullOrEmpty(hash))
            this.SetHeader(RecordParser.FindPrimaryEntry(hash));

        if (!EnumerableExtensions.IsNullOrEmpty(headers))
            this.SetHeader(ResourceLoader.LookupString(51641), new SettingPairSet(headers).ToJoinedText());
    }

    public override void Execute()
    {
        if (IsCancelled)
            return;

        this.Begin();

        this.IsActive = true;
        this.SetSubresource(ResourceLoader.LookupString(51598));

        // A content type already set is kept; otherwise one is derived from ObjectKey.
        if (!this.HasHeader(ResourceLoader.LookupString(64184)))
            this.SetHeader(ResourceLoader.LookupString(64184), DefaultValues.GetContentType(ObjectKey));

        this.ShowInfo(this.SourcePath);

        this.Worker.Title = SyncSession.ReadNodeText(this.SendAndRead(null, null));
        this.IsActive = false;

        this.LogSummary(string.Concat(new string[] { ResourceLoader.LookupString(63805), BucketName, ResourceLoader.LookupString(63922), ObjectKey, ResourceLoader.LookupString(63903), this.Worker.Title }));
    }
}
