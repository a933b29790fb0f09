/// <summary>
/// Deletes the text stored at BucketName and logs the bucket name, unless the job was already
/// cancelled.
/// </summary>
internal sealed class ModeCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(56311) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        DeleteText();

        LogSummary(ResourceLoader.LookupString(56285) + BucketName);
    }
}
