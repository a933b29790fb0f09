internal sealed class TextSpecCheck : JobBase
{
    private readonly ItemSpec _spec;

    protected override string Label() => ResourceLoader.LookupString(56366) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        // _spec must be non-null.
        al(_spec.Render());

        ax(ResourceLoader.LookupString(56557) + bs_);
    }
}
