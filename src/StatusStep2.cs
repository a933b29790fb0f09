internal sealed partial class StatusStep2 : ServiceRequest
{
    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(58314), this.name, ResourceLoader.LookupString(58254));
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(57864), this.name);
        SetParameter(ResourceLoader.LookupString(57876), this.option);
        GetText(null, null);
        LogSummary(string.Concat(ResourceLoader.LookupString(58253), this.name));
    }
}
