/// <summary>
/// Sets IsEnabled to whether a single-page, single-item PagedFetchCommand on the bucket succeeds
/// through WorkerPool.TryExecute, using this job's Account. The fetch's error code and message are
/// copied onto this job before the summary reports the outcome.
/// </summary>
internal sealed class FlagCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(54876) + BucketName + ResourceLoader.LookupString(54850);

    public FlagCheck(string bucketName)
    {
        BucketName = bucketName;
    }

    public bool IsEnabled { get; private set; }

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        var fetch = new PagedFetchCommand(BucketName) { PageSize = 1, MaxPages = 1, Account = Account };
        IsEnabled = WorkerPool.TryExecute(fetch);

        ErrorCode = fetch.ErrorCode;
        ErrorMessage = fetch.ErrorMessage;

        LogSummary(ResourceLoader.LookupString(54832) + BucketName + ResourceLoader.LookupString(54984) + (IsEnabled ? ResourceLoader.LookupString(54969) : ResourceLoader.LookupString(54966)));
    }
}
