/// <summary>
/// Copies an object from a source bucket and key to a target bucket and key through the base job's
/// shared steps, then logs a summary. When the cached source reply marks its content public, the
/// copy request also gets a header carrying the value ModeConverter maps AccessLevel.PublicRead to.
/// </summary>
internal sealed class DirectCopyJob : TransferJobBase
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(64814) + this.SourcePath2 + ResourceLoader.LookupString(64778) + this.SourceItem.Key + ResourceLoader.LookupString(64776) + this.BucketName + ResourceLoader.LookupString(64778) + this.ObjectKey;
    }

    public DirectCopyJob(string sourcePath, SessionToken sourceItem, string targetBucket, string targetKey) : base(sourcePath, sourceItem, targetBucket, targetKey)
    {
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }

        base.Execute();

        // This is also reached when the base returned early for an unprepared job, so the summary
        // is logged then too; an exception from the base skips it.
        this.LogSummary(string.Concat(new string[] { ResourceLoader.LookupString(65013), this.SourcePath2, ResourceLoader.LookupString(65006), this.SourceItem.Key, ResourceLoader.LookupString(65004), this.BucketName, ResourceLoader.LookupString(65006), this.ObjectKey }));
    }

    protected override void CheckStatus()
    {
        if (this.Result.ContentInfo.IsPublic)
        {
            this.SetHeader(ResourceLoader.LookupString(65001), ModeConverter.Current[AccessLevel.PublicRead]);
        }
    }
}
