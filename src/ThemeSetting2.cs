sealed class ThemeSetting2 : BucketCommandsBase
{

    protected override string Label
    {
        get
        {
            return "Selector Column Name";

        }

    }

    protected override string Description
    {
        get
        {
            return "Specify display name for selector column (N/A for empty).";


        }

    }

    protected override string CommandName
    {
        get
        {
            return "N/A";

        }
    }



    public override string Name
    {
        get
        {
            return "COL_SELECTORCOLUMNNAME";
        }
    }

    public override string ReadValue(AppSettings settings)
    {
        return SecondTextConverter.Instance[settings.DebugLogging.Value];
    }

    public override void WriteValue(AppSettings settings, string v)
    {
        settings.DebugLogging.Value = SecondTextConverter.Instance[v];
    }

}
