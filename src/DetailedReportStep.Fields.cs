internal sealed partial class DetailedReportStep
{
    // The action's id sat in the missing half; the caller names the action.
    public DetailedReportStep(string action, ItemSummary summary) : base(action)
    {
        this.summary = summary;
    }

    private readonly ItemSummary summary;
}
