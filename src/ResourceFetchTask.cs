/// <summary>
/// Fetches JSON from the given resource path and parses it into ResourceData.
/// </summary>
internal sealed class ResourceFetchTask : ApiFetcher
{
    private readonly string resourcePath;

    private ResourceData data = new ResourceData();

    protected override string Label()
    {
        return ResourceLoader.LookupString(69720);
    }

    public ResourceFetchTask(string path, string value)
    {
        resourcePath = path;
        SetHeader(ResourceLoader.LookupString(69651), value);
    }

    public ResourceData Data
    {
        get{return data;}

        private set{this.data = value;}
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			// The parsed data replaces the empty default only once both the download and the parse
			// succeed.
			Data = ResourceData.Parse(DownloadJson(resourcePath));
			LogSummary(string.Format(ResourceLoader.LookupString(69880), Data.Code));
		}
	}
}
