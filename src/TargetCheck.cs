internal sealed class TargetCheck : JobBase
{
    private readonly string _target;

    protected override string Label() => ResourceLoader.LookupString(51121) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        // Writes _target as the whole body.
        al(_target);

        ax(ResourceLoader.LookupString(51079) + bs_);
    }
}
