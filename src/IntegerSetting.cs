sealed class IntegerSetting : BucketCommandsBase
{
    public override string Name
    {
        get
        {
            return "COL_PRODUCTS";
        }


    }

    protected override string Label
    {
        get
        {
            return "Products Width";

        }

    }

    protected override string Description
    {
        get
        {
            return "This value will be used as width percentage on products column";

        }

    }


    protected override string CommandName
    {
        get
        {
            return "8";

        }

    }


    public override string ReadValue(AppSettings settings)
    {
        return settings.HistoryLimit.IntValue.ToString();
    }

    public override void WriteValue(AppSettings settings, string v)
    {
        settings.HistoryLimit.IntValue = int.Parse(v);
    }
}
