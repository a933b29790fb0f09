sealed class IntegerSetting : BucketCommandsBase
{
    public override string Label
    {
        get
        {
            return "COL_PRODUCTS";
        }


    }

    protected override string Hint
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
        return settings.HistoryLimit.Value.ToString();
    }

    public override void WriteValue(AppSettings settings, string v)
    {
        settings.HistoryLimit.Value = int.Parse(v);
    }
}
