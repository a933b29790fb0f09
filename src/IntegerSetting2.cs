internal sealed class IntegerSetting2 : IntegerSettingBase
{
	public override string Name
	{
		get
		{
			return StringTable.a(40170);
		}
	}

	protected override string SectionName
	{
		get
		{
			return StringTable.a(40133);
		}
	}

	protected override string FileName
	{
		get
		{
			return StringTable.a(40115);
		}
	}

	protected override string Description
	{
		get
		{
			return StringTable.a(40068);
		}
	}

	public override string GetValue(SettingsRecord record)
	{
		return record.s.i.ToString();
	}

	public override void SetValue(SettingsRecord record, string value)
	{
		record.s.i = int.Parse(value);
	}
}
