internal sealed partial class StatefulStep
{
    public StatefulStep(string sourcePath, SessionToken sourceItem, string targetBucket, string targetKey, SettingValue target) : base(sourcePath, sourceItem, targetBucket, targetKey)
    {
        this.target = target;
    }

    private readonly SettingValue target;
}
