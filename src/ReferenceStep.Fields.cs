internal sealed partial class ReferenceStep
{
    // The action's id sat in the missing half; the caller names the action.
    public ReferenceStep(string action, string name) : base(action)
    {
        this.name = name;
    }

    private readonly string name;

    private ItemSummary summary = new ItemSummary();
}
