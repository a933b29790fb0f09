internal sealed class SecondIntegerField : IntSettingBase
{
	#region virtual implementations

	public override string DisplayName
	{
		get
		{
			return StringTable.bi(14907);
		}
	}

	protected override string SectionTitle
	{
		get
		{
			return StringTable.bi(14927);
		}
	}

	protected override string ArgumentName
	{
		get
		{
			return StringTable.bi(14962);
		}
	}

	protected override string HelpText
	{
		get
		{
			return StringTable.bi(14980);
		}
	}

	public override string ReadValue(AppSettings settings)
	{
		return settings.t.i.ToString();
	}

	public override void WriteValue(AppSettings settings, string value)
	{
		settings.t.i = int.Parse(value);
	}

	#endregion
}
