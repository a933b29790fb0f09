internal sealed partial class BoundsStep : ServiceRequest
{
    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(70598), this.content.Kind, ResourceLoader.LookupString(70336), this.content.Id);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(70287), this.content.Kind);
        SetParameter(ResourceLoader.LookupString(69448), this.content.Id);
        SetParameter(ResourceLoader.LookupString(69425), this.content.Label);
        SendAndRead(null, null);
        LogSummary(string.Concat(ResourceLoader.LookupString(69408), this.content.Kind, ResourceLoader.LookupString(69381), this.content.Id));
    }
}
