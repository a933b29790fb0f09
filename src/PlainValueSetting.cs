internal sealed class PlainValueSetting : SettingBase
{
	#region virtual implementations

	public override string DisplayName
	{
		get
		{
			return StringTable.bi(15953);
		}
	}

	protected override string SectionTitle
	{
		get
		{
			return StringTable.bi(15968);
		}
	}

	protected override string ArgumentName
	{
		get
		{
			return StringTable.bi(16028);
		}
	}

	protected override string HelpText
	{
		get
		{
			return StringTable.bi(16091);
		}
	}

	public override string ReadValue(AppSettings settings)
	{
		return settings.bk;
	}

	public override void WriteValue(AppSettings settings, string value)
	{
		settings.bk = value;
	}

	#endregion
}
