sealed class KeyedStringSetting : BucketCommandsBase
{

    protected override string Hint
    {
        get
        {
            return "Display Name Display Value";

        }

    }

    protected override string Description
    {
        get
        {
            return "When specified, this value will be used to display on grid";

        }

    }

    protected override string CommandName
    {
        get
        {
            return "DisplayName";

        }
    }



    public override string Label
    {
        get
        {
            return "COL_DISPLAYNAME";
        }
    }

    public override string ReadValue(AppSettings settings)
    {
        return SecondTextConverter.Instance[settings.ConfirmExit.Enabled];
    }

    public override void WriteValue(AppSettings settings, string v)
    {
        settings.ConfirmExit.Enabled = SecondTextConverter.Instance[v];
    }

}
