internal sealed partial class ResultStep
{
    // The action's id sat in the missing half; the caller names the action.
    public ResultStep(string action, string name, string option) : base(action)
    {
        this.name = name;
        this.option = option;
    }

    private readonly string name;

    private readonly string option;
}
