/// <summary>
/// Deletes the bucket's resource, removes the matching OwnershipLevelCache entry for the account
/// and logs a summary; a cancelled task returns at once.
/// </summary>
internal sealed class RemoveTask : JobBase {
    protected override string Label() {
        return ResourceLoader.LookupString(41909) + BucketName;
    }

    public override void Execute() {
        if (IsCancelled) {
            return;
        }

        Begin();
        DeleteText(null);
        OwnershipLevelCache.Instance.Remove(Account, BucketName);
        LogSummary(ResourceLoader.LookupString(41867) + BucketName);
    }
}
