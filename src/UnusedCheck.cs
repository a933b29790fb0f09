/// <summary>
/// Deletes the text at BucketName and logs the bucket name; skipped entirely when cancelled.
/// </summary>
internal sealed class UnusedCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(57169) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        DeleteText();

        LogSummary(ResourceLoader.LookupString(57139) + BucketName);
    }
}
