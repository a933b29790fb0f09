using System.Net;

internal sealed class TextFetch : JobBase
{
    public string Body;

    protected override string Label() => ResourceLoader.LookupString(41008) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        try
        {
            // Only one error code is tolerated; any other WebException is rethrown.
            Body = aj();
        }
        catch (WebException ex)
        {
            an(ex);

            if (ResourceLoader.LookupString(40981) != hb)
            {
                throw;
            }

            return;
        }

        // Body is set here, since the tolerated error returns above.
        ax(string.Format(ResourceLoader.LookupString(40960), bs_, Body.Length));
    }
}
