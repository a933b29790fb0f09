/// <summary>
/// Writes the markup of Pair as BucketName's text and logs the bucket name; Pair must be set before
/// Execute runs.
/// </summary>
internal sealed class PairCheck : JobBase
{
    public TagCollection Pair;

    protected override string Label() => ResourceLoader.LookupString(55606) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        PutText(Pair.ToMarkup());

        LogSummary(ResourceLoader.LookupString(55558) + BucketName);
    }
}
