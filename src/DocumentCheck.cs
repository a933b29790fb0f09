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

            return;
        }

        // Document is set here, since the tolerated error returns above.
        ax(string.Format(ResourceLoader.LookupString(56062), Document.Entries.Length, bs_));
    }
}
