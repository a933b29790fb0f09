using System.Net;

/// <summary>
/// After the tolerated error Text stays null; the status line does not read it.
/// </summary>
internal sealed class RawTextCheck : JobBase
{
    public string Text;

    protected override string Label() => ResourceLoader.LookupString(55366) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        try
        {
            Text = aj();
        }
        catch (WebException ex)
        {
            an(ex);

            if (ResourceLoader.LookupString(55334) != hb)
            {
                throw;
            }
        }

        ax(ResourceLoader.LookupString(50974) + bs_);
    }
}
