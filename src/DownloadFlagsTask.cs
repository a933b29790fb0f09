internal sealed class DownloadFlagsTask : JobBase
{
    protected override string Label() {
        return ResourceLoader.LookupString(52741) + BucketName;
    }

    public FeatureFlags Result = new FeatureFlags();

    /// <summary>
    /// Stores the bucket name before g is called, so later steps see it.
    /// </summary>
    public DownloadFlagsTask(string bucketName)
    {
        BucketName = bucketName;
        SetSubresource(ResourceLoader.LookupString(52902));
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }

        Begin();
        // A WebException is logged first, then swallowed only when ErrorCode equals one fixed code; in
        // that case Result keeps its all-false defaults and is still cached.
        try {
            Result = FeatureFlags.ParseText(GetText(null, null));
        } catch (System.Net.WebException e) {
            ReadError(e);
            if (ErrorCode != ResourceLoader.LookupString(52884)) {
                throw;
            }
        }
        FeatureFlagsCache.Instance.Store(Account, BucketName, Result);
        LogSummary(ResourceLoader.LookupString(52593) + BucketName);
    }
}
