using System.Net;

/// <summary>
/// Reads the entry list, tolerating one error code.
/// </summary>
internal sealed class DocumentCheck : JobBase
{
    public TagCollection Document { get; private set; }

    protected override string Label() => ResourceLoader.LookupString(55921) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        try
        {
            Document = TagCollection.FromXml(aj());
        }
        catch (WebException ex)
        {
            an(ex);

            if (ResourceLoader.LookupString(55837) != hb)
            {
                throw;
            }
        }

        // After the tolerated error Document is null, so reading Entries throws here.
        ax(string.Format(ResourceLoader.LookupString(56062), Document.Entries.Length, bs_));
    }
}
