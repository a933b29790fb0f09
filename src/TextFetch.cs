/*
 * Reads BucketName's text into Body and logs the bucket name with Body's length. On the one
 * tolerated WebException error code, Execute returns without logging and Body stays unassigned.
 * Other WebExceptions are rethrown.
 */
using System.Net;

internal sealed class TextFetch : JobBase
{
    public string Body;

    protected override string Label() => ResourceLoader.LookupString(41008) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        try
        {
            Body = GetText();
        }
        catch (WebException ex)
        {
            ReadError(ex);

            if (ResourceLoader.LookupString(40981) != ErrorCode)
            {
                throw;
            }

            return;
        }

        // Body is set here, since the tolerated error returns above.
        LogSummary(string.Format(ResourceLoader.LookupString(40960), BucketName, Body.Length));
    }
}
