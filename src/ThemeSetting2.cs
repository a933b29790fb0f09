sealed class ThemeSetting2 : BucketCommandsBase
{

    protected override string Hint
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



    public override string Label
    {
        get
        {
            return "COL_SELECTORCOLUMNNAME";
        }
    }

    public override string ReadValue(AppSettings settings)
    {
        return SecondTextConverter.Instance[settings.DebugLogging.Enabled];
    }

    public override void WriteValue(AppSettings settings, string v)
    {
        settings.DebugLogging.Enabled = SecondTextConverter.Instance[v];
    }

}
