/// <summary>
/// Downloads the version text for a given build number.
/// </summary>
internal sealed class VersionFetchTask : WebFetcher
{
    private string version = string.Empty;

    protected override string Label()
    {
        return ResourceLoader.LookupString(73180);
    }

    public VersionFetchTask(System.UInt32 build)
    {
        // The build number is sent as a formatted request value.
        SetHeader(ResourceLoader.LookupString(73148), string.Format(ResourceLoader.LookupString(73113), build));
    }

    public string Version
    {
        get{return version;}
        private set{this.version = value;}
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			Version = DownloadXml(ResourceLoader.LookupString(72787));
			LogSummary(ResourceLoader.LookupString(73093));
		}
	}
}
