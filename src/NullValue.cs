internal sealed class NullValue : SettingValue
{
	public override int Kind
	{
		get
		{
			return 0;
		}
	}

	protected override string GetPayload()
	{
		return string.Empty;
	}

	public override void SetPayload(string payload)
	{
	}

	public override string Describe()
	{
		return ResourceLoader.LookupString(65894);
	}
}
