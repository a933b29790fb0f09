sealed class LanguageSetting2 : BucketCommandsBase
{

    protected override string Label
    {
        get
        {
            return "Datetime Field Format";

        }

    }

    protected override string Description
    {
        get
        {
            return "You can specify the format of datetime fields on the table";

        }

    }

    protected override string CommandName
    {
        get
        {
            return "G";

        }
    }



    public override string Name
    {
        get
        {
            return "COL_DATETIMEFORMAT";
        }
    }

    public override string ReadValue(AppSettings settings)
    {
        return SecondTextConverter.Instance[settings.ReadOnlyMode.Value];
    }

    public override void WriteValue(AppSettings settings, string v)
    {
        settings.ReadOnlyMode.Value = SecondTextConverter.Instance[v];
    }

}
