internal sealed partial class PathStep
{
    // The action's id sat in the missing half; the caller names the action.
    public PathStep(string action, RecordItem record) : base(action)
    {
        this.record = record;
    }

    private RecordItem record;
}
