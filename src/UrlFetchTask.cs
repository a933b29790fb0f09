/// <summary>
/// Fetches JSON text at the API prefix itself, with no further path.
/// </summary>
internal sealed class UrlFetchTask : ApiFetcher
{
    private string content = string.Empty;

    protected override string Label()
    {
        return ResourceLoader.LookupString(70050);
    }

    public UrlFetchTask(string value)
    {
        SetHeader(ResourceLoader.LookupString(70042), value);
    }

    public string Content
    {
        get{return content;}
        private set{this.content = value;}
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			Content = DownloadJson(null);
			LogSummary(ResourceLoader.LookupString(69747) + Content);
		}
	}
}
