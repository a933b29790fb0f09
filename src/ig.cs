/// <summary>
/// Deletes the entry's bucket; a bucket that still holds objects makes it fail.
/// </summary>
internal sealed class ig : JobBase
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(97137) + bs_;
    }

    public ig(BucketEntry entry)
    {
        bs_ = entry.Bucket;
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        aw();
        ak(null);
        ax(ResourceLoader.LookupString(97138) + bs_);
    }
}
