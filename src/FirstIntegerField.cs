internal sealed class FirstIntegerField : IntSettingBase
{
	#region virtual implementations

	public override string DisplayName
	{
		get
		{
			return StringTable.bi(15256);
		}
	}

	protected override string SectionTitle
	{
		get
		{
			return StringTable.bi(15269);
		}
	}

	protected override string ArgumentName
	{
		get
		{
			return StringTable.bi(15315);
		}
	}

	protected override string HelpText
	{
		get
		{
			return StringTable.bi(15338);
		}
	}

	public override string ReadValue(AppSettings settings)
	{
		return settings.s.i.ToString();
	}

	public override void WriteValue(AppSettings settings, string value)
	{
		settings.s.i = int.Parse(value);
	}

	#endregion
}
