/// <summary>
/// Writes the markup of an AuthInfo built from false, null and null as BucketName's text, then logs
/// the bucket name; skipped when cancelled.
/// </summary>
internal sealed class ExistenceCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(80296) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        PutText(new AuthInfo(false, null, null).ToMarkup());

        LogSummary(ResourceLoader.LookupString(79971) + BucketName);
    }
}
