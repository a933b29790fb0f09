internal sealed class PairCheck : JobBase
{
    public TagCollection Pair;

    protected override string Label() => ResourceLoader.LookupString(55606) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        // Pair must be set before Execute.
        al(Pair.ToMarkup());

        ax(ResourceLoader.LookupString(55558) + bs_);
    }
}
