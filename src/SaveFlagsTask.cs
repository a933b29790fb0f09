/// <summary>
/// Sends the text from flags.Describe for the bucket through PutText, then stores that same
/// FeatureFlags object in the cache for the account; a cancelled task does nothing.
/// </summary>
internal sealed class SaveFlagsTask : JobBase
{
    private readonly FeatureFlags flags;
    protected override string Label() {
        return ResourceLoader.LookupString(43506) + BucketName;
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }

        Begin();
        PutText(flags.Describe(), null);
        FeatureFlagsCache.Instance.Store(Account, BucketName, flags);
        LogSummary(ResourceLoader.LookupString(43455) + BucketName);
    }
}
