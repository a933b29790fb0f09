sealed class ReportJob : SyncJob
{
    private readonly DisplayMode _mode;

    protected override string Describe()
    {
        return string.Format(ResourceLoader.LookupString(81713), TargetName, this._mode);
    }

    public ReportJob(string name, DisplayMode mode)
    {
        TargetName = name;
        this._mode = mode;
        // Enabled follows the mode's flag and decides whether Describe includes it in the sent
        // body.
        Enabled = mode.Enabled;
        this.SetResource(ResourceLoader.LookupString(81636));
    }

    public override void Execute()
    {
        this.Prepare();
        base.Execute();
        if (Cancelled) return;
        this.SendContent(this._mode.Describe(Enabled), null);
        // Cached only after content is sent and not cancelled, so the cache reflects what was
        // written.
        CacheRegistry.Lookup.Store(this.Account, TargetName, this._mode);
        this.Report(string.Format(ResourceLoader.LookupString(81577), TargetName, this._mode));
    }
}
