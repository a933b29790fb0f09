internal sealed partial class ItemStep
{
    // The action's id sat in the missing half; the caller names the action.
    public ItemStep(string action, ContentRef content) : base(action)
    {
        this.content = content;
    }

    private ContentRef content;
}
