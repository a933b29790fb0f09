/// <summary>
/// Reports whether a one-item, one-page fetch on the bucket succeeds.
/// </summary>
internal sealed class FlagCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(54876) + bs_ + ResourceLoader.LookupString(54850);

    public FlagCheck(string bucketName)
    {
        bs_ = bucketName;
    }

    public bool IsEnabled { get; private set; }

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        var fetch = new PagedFetchCommand(bs_) { PageSize = 1, MaxPages = 1, ha = ha };
        // IsEnabled is just whether the fetch succeeded, so any failure reads as disabled.
        IsEnabled = WorkerPool.TryExecute(fetch);

        // The fetch's error details are copied so callers see why the check failed.
        hb = fetch.hb;
        ErrorMessage = fetch.ErrorMessage;

        ax(ResourceLoader.LookupString(54832) + bs_ + ResourceLoader.LookupString(54984) + (IsEnabled ? ResourceLoader.LookupString(54969) : ResourceLoader.LookupString(54966)));
    }
}
