internal sealed partial class ListStep
{
    // The action's id sat in the missing half; the caller names the action.
    public ListStep(string action, string name) : base(action)
    {
        this.name = name;
    }

    private readonly string name;

    private LinkEntry[] links = new LinkEntry[0];
}
