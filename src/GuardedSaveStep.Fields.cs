internal sealed partial class GuardedSaveStep
{
    public GuardedSaveStep(string sourcePath, SessionToken sourceItem, string targetBucket, string targetKey, HttpHeader[] headers, bool saved) : base(sourcePath, sourceItem, targetBucket, targetKey)
    {
        this.headers = headers ?? new HttpHeader[0];
        this.saved = saved;
    }

    private readonly HttpHeader[] headers;

    private readonly bool saved;
}
