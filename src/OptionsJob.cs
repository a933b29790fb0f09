sealed class OptionsJob : JobBase
{
    public DisplayMode Options { get { return this._Options; } private set { this._Options = value; } }

    protected override string Describe()
    {
        return ResourceLoader.LookupString(81248) + TargetName;
    }

    private DisplayMode _Options = new DisplayMode();

    public OptionsJob(string name)
    {
        TargetName = name;
        this.SetResource(ResourceLoader.LookupString(81325));
    }

    public override void Execute()
    {
        this.Prepare();
        if (base.Aborted) return;
        // Missing elements in the response leave Mode at 2 and Enabled false, and that value is
        // what gets cached.
        this.Options = DisplayMode.FromXml(this.SendRequest(null, null));
        CacheRegistry.Lookup.Store(this.Account, TargetName, this.Options);
        this.Report(string.Format(ResourceLoader.LookupString(81296), TargetName, this.Options));
    }
}
