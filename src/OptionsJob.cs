sealed class OptionsJob : JobBase
{
    public DisplayMode Options { get { return this._Options; } private set { this._Options = value; } }

    protected override string Label()
    {
        return ResourceLoader.LookupString(81248) + bs_;
    }

    private DisplayMode _Options = new DisplayMode();

    public OptionsJob(string name)
    {
        bs_ = name;
        this.g(ResourceLoader.LookupString(81325));
    }

    public override void Execute()
    {
        this.aw();
        if (base.IsCancelled) return;
        // Missing elements in the response leave Mode at 2 and Enabled false, and that value is
        // what gets cached.
        this.Options = DisplayMode.FromXml(this.aj(null, null));
        CacheRegistry.Lookup.f(this.ha, bs_, this.Options);
        this.ax(string.Format(ResourceLoader.LookupString(81296), bs_, this.Options));
    }
}
