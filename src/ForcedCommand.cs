sealed class ForcedCommand : OptionCommandBase
{
    public override string Description => Localizer.GetString(14158);

    protected override uint Execute(string[] param)
    {
        return Run(param, true);
    }
}
