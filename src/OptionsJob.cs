/// <summary>
/// Reads the options document from the subresource set in the constructor and parses it with
/// DisplayMode.FromXml. The result is stored in CacheRegistry under the account and bucket name,
/// then logged. If the job is cancelled, Options stays a default DisplayMode: Mode 2, disabled.
/// </summary>
sealed class OptionsJob : JobBase
{
    public DisplayMode Options { get { return this._Options; } private set { this._Options = value; } }

    protected override string Label()
    {
        return ResourceLoader.LookupString(81248) + BucketName;
    }

    private DisplayMode _Options = new DisplayMode();

    public OptionsJob(string name)
    {
        BucketName = name;
        this.SetSubresource(ResourceLoader.LookupString(81325));
    }

    public override void Execute()
    {
        this.Begin();
        if (base.IsCancelled) return;
        this.Options = DisplayMode.FromXml(this.GetText(null, null));
        CacheRegistry.Lookup.Store(this.Account, BucketName, this.Options);
        this.LogSummary(string.Format(ResourceLoader.LookupString(81296), BucketName, this.Options));
    }
}
