/// <summary>
/// Sends the request without reading a body.
/// </summary>
internal sealed class UnusedCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(57169) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        ak();

        ax(ResourceLoader.LookupString(57139) + bs_);
    }
}
