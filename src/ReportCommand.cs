using System;

internal sealed class ReportCommand : JobBase
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(48421) + this.BucketName + ResourceLoader.LookupString(48427);
    }
    public ReportCommand(string name)
    {
        this.BucketName = name;
    }
    /// <summary>
    /// Runs the paged fetch first, with each page running one ItemCommand per token. Then it runs
    /// one ItemCommand with no token, which skips the send and only does the filtered processing.
    /// </summary>
    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }
        this.Begin();
        new PagedFetchCommand(BucketName)
        {
            Account = this.Account,
            PageLoaded = new EventHandler<ConnectionEventArgs>(this.OnPageLoaded)
        }.Execute();
        new ItemCommand(BucketName, null)
        {
            Account = this.Account
        }.Execute();
        this.LogSummary(ResourceLoader.LookupString(48389) + this.BucketName + ResourceLoader.LookupString(47940));
    }

    private void OnPageLoaded(object sender, ConnectionEventArgs e)
    {
        // This is called once per loaded page, and its items run one after another on the caller's
        // thread.
        EnumerableExtensions.ForEach<SessionToken>(e.Target.Items, new Action<SessionToken>(this.RunItem));
    }

    private void RunItem(SessionToken token)
    {
        new ItemCommand(BucketName, token)
        {
            Account = this.Account
        }.Execute();
    }
}
