sealed class KeyedStringSetting : BucketCommandsBase
{

    protected override string Label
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



    public override string Name
    {
        get
        {
            return "COL_DISPLAYNAME";
        }
    }

    public override string ReadValue(AppSettings settings)
    {
        return SecondTextConverter.Instance[settings.ConfirmExit.Value];
    }

    public override void WriteValue(AppSettings settings, string v)
    {
        settings.ConfirmExit.Value = SecondTextConverter.Instance[v];
    }

}
