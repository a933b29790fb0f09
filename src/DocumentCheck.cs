/*
 * Reads BucketName's text and parses it into the TagCollection exposed as Document. One
 * WebException error code is tolerated: Document stays unset and no summary is logged. Any other
 * WebException is rethrown.
 */
using System.Net;

internal sealed class DocumentCheck : JobBase
{
    public TagCollection Document { get; private set; }

    protected override string Label() => ResourceLoader.LookupString(55921) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        try
        {
            Document = TagCollection.FromXml(GetText());
        }
        catch (WebException ex)
        {
            ReadError(ex);

            if (ResourceLoader.LookupString(55837) != ErrorCode)
            {
                throw;
            }

            return;
        }

        // Document is set here, since the tolerated error returns above.
        LogSummary(string.Format(ResourceLoader.LookupString(56062), Document.Entries.Length, BucketName));
    }
}
