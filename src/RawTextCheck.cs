/*
 * Reads BucketName's text into Text and logs a summary. With the one tolerated WebException error
 * code, Text stays unassigned but the summary is still logged, because the catch does not return.
 * Other WebExceptions are rethrown.
 */
using System.Net;

internal sealed class RawTextCheck : JobBase
{
    public string Text;

    protected override string Label() => ResourceLoader.LookupString(55366) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        try
        {
            Text = GetText();
        }
        catch (WebException ex)
        {
            ReadError(ex);

            if (ResourceLoader.LookupString(55334) != ErrorCode)
            {
                throw;
            }
        }

        LogSummary(ResourceLoader.LookupString(50974) + BucketName);
    }
}
