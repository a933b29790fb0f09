/// <summary>
/// Reads and writes the ConcurrentUploads setting as text; all four labels come from resource
/// lookups.
/// </summary>
internal sealed class IntegerSettingHandler : SettingsCommandBase
{
    public override string Name
    {
        get
        {
            return ResourceLoader.DecodeString2(5377);
        }
    }

    protected override string Label
    {
        get
        {
            return ResourceLoader.DecodeString2(5596);
        }
    }

    protected override string CommandName
    {
        get
        {
            return ResourceLoader.DecodeString2(5507);
        }
    }

    protected override string Description
    {
        get
        {
            return ResourceLoader.DecodeString2(5175);
        }
    }

    /// <summary>
    /// Returns the limit as plain decimal text, so what this writes can be read back by WriteValue.
    /// </summary>
    public override string ReadValue(AppSettings settings)
    {
        return settings.ConcurrentUploads.IntValue.ToString();
    }

    /// <summary>
    /// int.Parse accepts only a whole number in the current culture; null, non-numeric or
    /// out-of-range text throws and leaves the value unchanged.
    /// </summary>
    public override void WriteValue(AppSettings settings, string value)
    {
        settings.ConcurrentUploads.IntValue = int.Parse(value);
    }

    public IntegerSettingHandler()
    {
    }
}
