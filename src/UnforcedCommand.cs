sealed class UnforcedCommand : OptionCommandBase
{
    public override string Description => Localizer.GetString(10754);

    protected override uint Execute(string[] param)
    {
        return Run(param, false);
    }
}
