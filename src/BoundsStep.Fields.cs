internal sealed partial class BoundsStep
{
    // The action's id sat in the missing half; the caller names the action.
    public BoundsStep(string action, ContentRef content) : base(action)
    {
        this.content = content;
    }

    private readonly ContentRef content;
}
