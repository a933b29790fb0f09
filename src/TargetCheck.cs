/// <summary>
/// Writes the _target string as BucketName's text, then logs the bucket name; does nothing if
/// cancelled.
/// </summary>
internal sealed class TargetCheck : JobBase
{
    private readonly string _target;

    protected override string Label() => ResourceLoader.LookupString(51121) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        PutText(_target);

        LogSummary(ResourceLoader.LookupString(51079) + BucketName);
    }
}
