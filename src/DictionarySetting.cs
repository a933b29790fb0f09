sealed class DictionarySetting : BucketCommandsBase
{
    private readonly ErrorDescriptions map;

    public DictionarySetting()
    {
        ErrorDescriptions descriptions = new ErrorDescriptions();
        descriptions.throwOnMissing = true;
        map = descriptions;
    }

    public override string Name
    {
        get
        {
            return "COL_REGIONS";
        }


    }

    protected override string Label
    {
        get
        {
            return "Regions Width";

        }

    }

    protected override string Description
    {
        get
        {
            return "This value will be used as width percentage on regions column" + map.LowercaseValues;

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
        return map[settings.ProxyMode];
    }

    public override void WriteValue(AppSettings settings, string v)
    {
        settings.ProxyMode = map[v];
    }
}
