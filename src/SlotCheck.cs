/// <summary>
/// Deletes BucketName's text, then logs a summary naming the bucket; returns at once when
/// cancelled.
/// </summary>
internal sealed class SlotCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(55773) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        DeleteText();

        LogSummary(ResourceLoader.LookupString(55698) + BucketName);
    }
}
