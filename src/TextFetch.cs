using System.Net;

internal sealed class TextFetch : JobBase
{
    public string Body;

    protected override string Label() => ResourceLoader.LookupString(41008) + BucketName;

    public override void Execute()
    {
        if (WasFailed) return;

        FillRequest();

        try
        {
            // Only one error code is tolerated; any other WebException is rethrown.
            Body = GetResponse();
        }
        catch (WebException ex)
        {
            HandleError(ex);

            if (ResourceLoader.LookupString(40981) != ErrorCode)
            {
                throw;
            }
        }

        // With the tolerated error Body stays null, so Body.Length throws here.
        AddInfo(string.Format(ResourceLoader.LookupString(40960), BucketName, Body.Length));
    }
}
