internal sealed partial class NamedValueStep
{
    public NamedValueStep(string sourcePath, SessionToken sourceItem, string targetBucket, string targetKey, string name) : base(sourcePath, sourceItem, targetBucket, targetKey)
    {
        this.name = name;
    }

    private readonly string name;
}
