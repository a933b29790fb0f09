// ReSharper disable once CheckNamespace
internal sealed class ModeLoadStep : JobBase
{
	public ModeSetting3 Setting
	{
		get
		{
			return this.setting;
		}
		private set
		{
			this.setting = value;
		}
	}

	protected override string Label()
	{
		return ResourceLoader.LookupString(54621) + this.BucketName;
	}

	/// <summary>
	/// SetSubresource is called here, before Execute, so it is already set when GetText runs.
	/// </summary>
	public ModeLoadStep(string a)
	{
		this.BucketName = a;
		base.SetSubresource(ResourceLoader.LookupString(54560));
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		// FromXml gives Mode -1 when the expected element is absent, and BoolLabelMap still
		// receives that value for the log text.
		this.Setting = ModeSetting3.FromXml(base.GetText(null, null));
		base.LogSummary(string.Concat(new string[]
		{
			ResourceLoader.LookupString(54745),
			this.BucketName,
			ResourceLoader.LookupString(54248),
			BoolLabelMap.Instance[this.Setting.Mode],
			ResourceLoader.LookupString(54214)
		}));
	}

	/// <summary>
	/// Starts as a default ModeSetting3 with Mode 0, so Setting is not null before Execute runs or
	/// when it is cancelled.
	/// </summary>
	private ModeSetting3 setting = new ModeSetting3();
}
