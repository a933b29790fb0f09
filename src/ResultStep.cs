internal sealed partial class ResultStep : ServiceRequest
{
    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(58161), this.name, ResourceLoader.LookupString(58125));
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(58120), this.name);
        SetParameter(ResourceLoader.LookupString(58309), this.option);
        InfoConfig config = InfoConfig.Load(GetText(null, null));
        LogSummary(string.Format(ResourceLoader.LookupString(58365), config.Info));
    }
}
