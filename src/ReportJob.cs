sealed class ReportJob : SyncJob
{
    private readonly DisplayMode _mode;

    protected override string Label()
    {
        return string.Format(ResourceLoader.LookupString(81713), bs_, this._mode);
    }

    public ReportJob(string name, DisplayMode mode)
    {
        bs_ = name;
        this._mode = mode;
        // Enabled follows the mode's flag and decides whether Describe includes it in the sent
        // body.
        Enabled = mode.Enabled;
        this.g(ResourceLoader.LookupString(81636));
    }

    public override void Execute()
    {
        this.aw();
        base.Execute();
        if (bk_) return;
        this.al(this._mode.Describe(Enabled), null);
        // Cached only after content is sent and not cancelled, so the cache reflects what was
        // written.
        CacheRegistry.Lookup.f(this.ha, bs_, this._mode);
        this.ax(string.Format(ResourceLoader.LookupString(81577), bs_, this._mode));
    }
}
