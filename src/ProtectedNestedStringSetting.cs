internal sealed class ProtectedNestedStringSetting : SettingBase
{
	public override string Name
	{
		get
		{
			return StringTable.a(40880);
		}
	}

	protected override string SectionName
	{
		get
		{
			return StringTable.a(40843);
		}
	}

	protected override string FileName
	{
		get
		{
			return StringTable.a(40788);
		}
	}

	protected override string Description
	{
		get
		{
			return StringTable.a(40797);
		}
	}

	public override string GetValue(SettingsRecord record)
	{
		return TextCodec.c(record.r.k);
	}

	public override void SetValue(SettingsRecord record, string value)
	{
		record.r.k = TextCodec.d(value);
	}
}
