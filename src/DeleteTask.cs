/// <summary>
/// Deletes the resource at the subresource set in the constructor for one bucket. It then drops
/// that bucket's cached FeatureFlags for the account and logs a summary; a cancelled task does
/// nothing.
/// </summary>
internal sealed class DeleteTask : JobBase
{
    protected override string Label() {
        return ResourceLoader.LookupString(42133) + BucketName;
    }

    public DeleteTask(string bucketName)
    {
        this.BucketName = bucketName;
        this.SetSubresource(ResourceLoader.LookupString(41762));
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }

        Begin();
        DeleteText(null);
        FeatureFlagsCache.Instance.Remove(Account, BucketName);
        LogSummary(ResourceLoader.LookupString(41758) + BucketName);
    }
}
