/// <summary>
/// Loads an AuthInfo from BucketName's text into Result. It logs the bucket name with
/// Result.Combined when Result.IsSet, or with a fixed not-set text otherwise. Read errors are not
/// caught.
/// </summary>
internal sealed class ResultCheck : JobBase
{
    public AuthInfo Result;

    protected override string Label() => ResourceLoader.LookupString(41610) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        Result = AuthInfo.Load(GetText());

        LogSummary(ResourceLoader.LookupString(65413) + BucketName + ResourceLoader.LookupString(60734)
            + (Result.IsSet
                ? ResourceLoader.LookupString(80315) + Result.Combined + ResourceLoader.LookupString(80289)
                : ResourceLoader.LookupString(80328)));
    }
}
