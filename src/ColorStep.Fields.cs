internal sealed partial class ColorStep
{
    // The action's id sat in the missing half; the caller names the action.
    public ColorStep(string action, string option, string name) : base(action)
    {
        this.option = option;
        this.name = name;
    }

    private readonly string option;

    private readonly string name;
}
