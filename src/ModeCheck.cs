/// <summary>
/// Sends the request without reading a body.
/// </summary>
internal sealed class ModeCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(56311) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        ak();

        ax(ResourceLoader.LookupString(56285) + bs_);
    }
}
