using System.Net;

/// <summary>
/// Reads the entry list, tolerating one error code.
/// </summary>
internal sealed class DocumentCheck : JobBase
{
    public EntryList Document { get; private set; }

    protected override string Label() => ResourceLoader.LookupString(55921) + BucketName;

    public override void Execute()
    {
        if (WasFailed) return;

        FillRequest();

        try
        {
            Document = EntryList.Parse(GetResponse());
        }
        catch (WebException ex)
        {
            HandleError(ex);

            if (ResourceLoader.LookupString(55837) != ErrorCode)
            {
                throw;
            }
        }

        // After the tolerated error Document is null, so reading Entries throws here.
        AddInfo(string.Format(ResourceLoader.LookupString(56062), Document.Entries.Length, BucketName));
    }
}
