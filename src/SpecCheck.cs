/*
 * Parses BucketName's text into Spec through ItemSpec.FromXml. One WebException error code is
 * tolerated: Spec stays unassigned and the summary is still logged. Any other WebException is
 * rethrown, and so is any parse error.
 */
using System.Net;

internal sealed class SpecCheck : JobBase
{
    public ItemSpec Spec;

    protected override string Label() => ResourceLoader.LookupString(53397) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        try
        {
            Spec = ItemSpec.FromXml(GetText());
        }
        catch (WebException ex)
        {
            ReadError(ex);

            if (ResourceLoader.LookupString(53102) != ErrorCode)
            {
                throw;
            }
        }

        LogSummary(ResourceLoader.LookupString(53061) + BucketName);
    }
}
