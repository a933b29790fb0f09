internal sealed class PrimaryKeyField : SettingBase
{
	#region virtual implementations

	public override string DisplayName
	{
		get
		{
			return StringTable.bi(15409);
		}
	}

	protected override string SectionTitle
	{
		get
		{
			return StringTable.bi(15424);
		}
	}

	protected override string ArgumentName
	{
		get
		{
			return StringTable.bi(15488);
		}
	}

	protected override string HelpText
	{
		get
		{
			return StringTable.bi(15515);
		}
	}

	public override string ReadValue(AppSettings settings)
	{
		return ValueCodec.c(settings.aq.k);
	}

	public override void WriteValue(AppSettings settings, string value)
	{
		settings.aq.k = ValueCodec.d(value);
	}

	#endregion
}
