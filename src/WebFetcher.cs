/// <summary>
/// Base for tasks that download text from a fixed base address.
/// </summary>
internal abstract class WebFetcher : JobBase
{
    private static readonly string baseUrl = ResourceLoader.LookupString(73213);

    protected string DownloadJson(string path)
    {
        return DownloadText(path, ResourceLoader.LookupString(73205));
    }

    protected string DownloadXml(string path)
    {
        return DownloadText(path, ResourceLoader.LookupString(73201));
    }

    /// <summary>
    /// Appends path to the base address and returns the whole body as text. The response and its
    /// stream are disposed even if reading throws.
    /// </summary>
    protected string DownloadText(string path, string format)
    {
        System.Net.WebResponse response = CreateGetRequest(new System.Uri(baseUrl + path), format, false).GetResponse();
        try
        {
			System.IO.Stream stream = response.GetResponseStream();
			try
			{
				return new System.IO.StreamReader(stream).ReadToEnd();
			}
			finally
			{
				if(stream != null)
				{
					stream.Dispose();
				}
			}
		}
		finally
		{
			if(response != null)
			{
				response.Dispose();
			}
		}
	}
    public WebFetcher()
    {
        // Subclasses all start with LogsStart cleared.
        LogsStart = false;
    }
}
