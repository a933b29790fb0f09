internal sealed partial class PathStep : ServiceRequest
{
    public RecordItem RequestPath
    {
        get
        {
            return this.record;
        }
        private set
        {
            this.record = value;
        }
    }

    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(71121), RequestPath.Title, ResourceLoader.LookupString(70476), RequestPath.Id);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(70609), RequestPath.Title);
        SetParameter(ResourceLoader.LookupString(70540), RequestPath.Flags);
        RequestPath = RecordConfig.Load(GetText(null, null)).Record;
        LogSummary(string.Format(ResourceLoader.LookupString(70412), RequestPath));
    }
}
