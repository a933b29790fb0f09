internal sealed class SecondaryKeyField : SettingBase
{
	#region virtual implementations

	public override string DisplayName
	{
		get
		{
			return StringTable.bi(15574);
		}
	}

	protected override string SectionTitle
	{
		get
		{
			return StringTable.bi(15611);
		}
	}

	protected override string ArgumentName
	{
		get
		{
			return StringTable.bi(15162);
		}
	}

	protected override string HelpText
	{
		get
		{
			return StringTable.bi(15181);
		}
	}

	public override string ReadValue(AppSettings settings)
	{
		return ValueCodec.c(settings.r.k);
	}

	public override void WriteValue(AppSettings settings, string value)
	{
		settings.r.k = ValueCodec.d(value);
	}

	#endregion
}
