using System.Net;

/// <summary>
/// Reads the spec; after the tolerated error Spec stays null.
/// </summary>
internal sealed class SpecCheck : JobBase
{
    public ItemSpec Spec;

    protected override string Label() => ResourceLoader.LookupString(53397) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        try
        {
            // Only the error code from resource 53102 is tolerated.
            Spec = ItemSpec.FromXml(aj());
        }
        catch (WebException ex)
        {
            an(ex);

            if (ResourceLoader.LookupString(53102) != hb)
            {
                throw;
            }
        }

        ax(ResourceLoader.LookupString(53061) + bs_);
    }
}
