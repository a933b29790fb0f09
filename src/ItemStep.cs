internal sealed partial class ItemStep : ServiceRequest
{
    public ContentRef RequestPath
    {
        get
        {
            return this.content;
        }
        private set
        {
            this.content = value;
        }
    }

    protected override string BuildDescription()
    {
        return string.Concat(ResourceLoader.LookupString(59918), RequestPath.Kind, ResourceLoader.LookupString(59690), RequestPath.Id);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        PrepareRequest();
        SetParameter(ResourceLoader.LookupString(59837), RequestPath.Kind);
        SetParameter(ResourceLoader.LookupString(59808), RequestPath.Id);
        RequestPath = ContentResult.Parse(GetResponse(null, null)).Content;
        ReportResult(string.Concat(ResourceLoader.LookupString(59673), RequestPath.Kind, ResourceLoader.LookupString(59830), RequestPath.Id));
    }
}
