/// <summary>
/// Sends the request without reading a body.
/// </summary>
internal sealed class SlotCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(55773) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        ak();

        ax(ResourceLoader.LookupString(55698) + bs_);
    }
}
