internal sealed partial class StatefulStep : TransferJobBase
{
    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(71329), SourcePath2, ResourceLoader.LookupString(71327), BucketName);
    }

    public SettingValue Target
    {
        get
        {
            return this.target;
        }
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        base.Execute();
        LogSummary(string.Concat(ResourceLoader.LookupString(68046), SourcePath2, ResourceLoader.LookupString(68014), BucketName));
    }

    protected override void CheckStatus()
    {
        WriteHeader();
        switch (Target.Kind)
        {
            case 0:
                ReportNoPrimary();
                return;
            case 1:
                ReportSecondary(Target as LiteralValue);
                return;
            case 2:
                ReportTertiary(Target as BinaryValue);
                return;
            case 3:
                return;
            default:
                LogWarning(string.Format(ResourceLoader.LookupString(68012), Target.Kind));
                return;
        }
    }
}
