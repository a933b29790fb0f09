internal sealed class UnsetValue : SettingValue
{
	public override int Kind
	{
		get
		{
			return 3;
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
		return ResourceLoader.LookupString(66675);
	}
}
