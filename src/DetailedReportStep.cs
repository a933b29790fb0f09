internal sealed partial class DetailedReportStep : ServiceRequest
{
    protected override string Label()
    {
        return string.Concat(new string[]
        {
            ResourceLoader.LookupString(60500), this.summary.Kind,
            ResourceLoader.LookupString(60462), this.summary.Url,
            ResourceLoader.LookupString(60447), this.summary.Title,
            ResourceLoader.LookupString(60423)
        });
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(57674), this.summary.Kind);
        SetParameter(ResourceLoader.LookupString(60421), this.summary.Url);
        SetParameter(ResourceLoader.LookupString(60388), this.summary.Title);
        GetText(null, null);
        LogSummary(string.Concat(new string[]
        {
            ResourceLoader.LookupString(60655), this.summary.Kind,
            ResourceLoader.LookupString(60637), this.summary.Url,
            ResourceLoader.LookupString(60597), this.summary.Title,
            ResourceLoader.LookupString(60576)
        }));
    }
}
