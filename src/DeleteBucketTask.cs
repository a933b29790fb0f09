/// <summary>
/// Deletes the entry's bucket; a bucket that still holds objects makes it fail.
/// </summary>
internal sealed class DeleteBucketTask : JobBase
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(97137) + BucketName;
    }

    public DeleteBucketTask(BucketEntry entry)
    {
        BucketName = entry.Bucket;
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        DeleteText(null);
        LogSummary(ResourceLoader.LookupString(97138) + BucketName);
    }
}
