internal sealed class IntegerSettingAlt : IntegerSettingBase
{
	public override string Name
	{
		get
		{
			return StringTable.a(40011);
		}
	}

	protected override string SectionName
	{
		get
		{
			return StringTable.a(40031);
		}
	}

	protected override string FileName
	{
		get
		{
			return StringTable.a(39964);
		}
	}

	protected override string Description
	{
		get
		{
			return StringTable.a(40422);
		}
	}

	public override string GetValue(SettingsRecord record)
	{
		return record.t.i.ToString();
	}

	public override void SetValue(SettingsRecord record, string value)
	{
		record.t.i = int.Parse(value);
	}
}
