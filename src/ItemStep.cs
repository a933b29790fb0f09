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

    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(59918), RequestPath.Kind, ResourceLoader.LookupString(59690), RequestPath.Id);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(59837), RequestPath.Kind);
        SetParameter(ResourceLoader.LookupString(59808), RequestPath.Id);
        RequestPath = ContentResult.Parse(GetText(null, null)).Content;
        LogSummary(string.Concat(ResourceLoader.LookupString(59673), RequestPath.Kind, ResourceLoader.LookupString(59830), RequestPath.Id));
    }
}
