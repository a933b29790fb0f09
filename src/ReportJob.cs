/// <summary>
/// Writes a DisplayMode back to the server. The constructor copies mode.Enabled into the inherited
/// Enabled flag and sets the subresource. Execute runs the base SyncJob step first; unless the job
/// is stopping, it then puts the Describe text, caches the mode and logs it.
/// </summary>
sealed class ReportJob : SyncJob
{
    private readonly DisplayMode _mode;

    protected override string Label()
    {
        return string.Format(ResourceLoader.LookupString(81713), BucketName, this._mode);
    }

    public ReportJob(string name, DisplayMode mode)
    {
        BucketName = name;
        this._mode = mode;
        Enabled = mode.Enabled;
        this.SetSubresource(ResourceLoader.LookupString(81636));
    }

    public override void Execute()
    {
        this.Begin();
        base.Execute();
        if (IsStopping) return;
        this.PutText(this._mode.Describe(Enabled), null);
        CacheRegistry.Lookup.Store(this.Account, BucketName, this._mode);
        this.LogSummary(string.Format(ResourceLoader.LookupString(81577), BucketName, this._mode));
    }
}
