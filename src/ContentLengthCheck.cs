/// <summary>
/// Writes _content as BucketName's text and logs the bucket name with the content's character
/// count; does nothing once cancelled.
/// </summary>
internal sealed class ContentLengthCheck : JobBase
{
    private readonly string _content;

    protected override string Label() => string.Format(ResourceLoader.LookupString(41158), BucketName, _content.Length);

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        PutText(_content);

        LogSummary(string.Format(ResourceLoader.LookupString(41111), BucketName, _content.Length));
    }
}
