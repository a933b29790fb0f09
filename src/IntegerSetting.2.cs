internal sealed class IntegerSetting : SettingBase2
{
    public override string DisplayName
    {
        get
        {
            return StringTable.bi(34864);
        }
    }

    protected override string SectionName
    {
        get
        {
            return StringTable.bi(35012);
        }
    }

    protected override string KeyName
    {
        get
        {
            return StringTable.bi(34951);
        }
    }

    protected override string HelpText
    {
        get
        {
            return StringTable.bi(34957);
        }
    }
    /// <summary>
    /// Formats with the current culture, the same culture SetValue parses with.
    /// </summary>
    public override string FormatValue ( Item item ) { return item . v . i . ToString ( ) ; }
	/// <summary>
	/// int.Parse uses the current culture and throws on empty, non-numeric or out-of-range text,
	/// leaving the stored value unchanged.
	/// </summary>
	public override void SetValue ( Item item , string value ) { item . v . i = int . Parse ( value ) ; }
}
