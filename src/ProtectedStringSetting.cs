internal sealed class ProtectedStringSetting : SettingBase
{
	public override string Name
	{
		get
		{
			return StringTable.a(40529);
		}
	}

	protected override string SectionName
	{
		get
		{
			return StringTable.a(40482);
		}
	}

	protected override string FileName
	{
		get
		{
			return StringTable.a(40930);
		}
	}

	protected override string Description
	{
		get
		{
			return StringTable.a(40939);
		}
	}

	public override string GetValue(SettingsRecord record)
	{
		return TextCodec.c(record.aq.k);
	}

	public override void SetValue(SettingsRecord record, string value)
	{
		record.aq.k = TextCodec.d(value);
	}
}
