/// <summary>
/// Reads and writes the ConcurrentUploads.Limit setting as text; all four labels come from resource
/// lookups.
/// </summary>
internal sealed class IntegerSettingHandler : SettingHandler
{
    public override string DisplayName
    {
        get
        {
            return ResourceLoader.DecodeString2(5377);
        }
    }

    protected override string Caption
    {
        get
        {
            return ResourceLoader.DecodeString2(5596);
        }
    }

    protected override string Description
    {
        get
        {
            return ResourceLoader.DecodeString2(5507);
        }
    }

    protected override string Hint
    {
        get
        {
            return ResourceLoader.DecodeString2(5175);
        }
    }

    /// <summary>
    /// Returns the limit as plain decimal text, so what this writes can be read back by SetValue.
    /// </summary>
    public override string GetValue(AppSettings settings)
    {
        return settings.ConcurrentUploads.Limit.ToString();
    }

    /// <summary>
    /// int.Parse accepts only a whole number in the current culture; null, non-numeric or
    /// out-of-range text throws and leaves Limit unchanged.
    /// </summary>
    public override void SetValue(AppSettings settings, string value)
    {
        settings.ConcurrentUploads.Limit = int.Parse(value);
    }

    public IntegerSettingHandler()
    {
    }
}
