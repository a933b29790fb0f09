/// <summary>
/// Renders _spec with ItemSpec.Render, writes the result as BucketName's text, then logs the bucket
/// name.
/// </summary>
internal sealed class TextSpecCheck : JobBase
{
    private readonly ItemSpec _spec;

    protected override string Label() => ResourceLoader.LookupString(56366) + BucketName;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        PutText(_spec.Render());

        LogSummary(ResourceLoader.LookupString(56557) + BucketName);
    }
}
