internal sealed class PlainStringSetting : SettingBase
{
	public override string Name
	{
		get
		{
			return StringTable.a(40650);
		}
	}

	protected override string SectionName
	{
		get
		{
			return StringTable.a(40667);
		}
	}

	protected override string FileName
	{
		get
		{
			return StringTable.a(40583);
		}
	}

	protected override string Description
	{
		get
		{
			return StringTable.a(40590);
		}
	}

	public override string GetValue(SettingsRecord record)
	{
		return record.bk;
	}

	public override void SetValue(SettingsRecord record, string value)
	{
		record.bk = value;
	}
}
