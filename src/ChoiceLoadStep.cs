// ReSharper disable once CheckNamespace
internal sealed class ChoiceLoadStep : JobBase
{
	public ChoiceSetting Choice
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
		return ResourceLoader.LookupString(50408) + this.BucketName;
	}

	public ChoiceLoadStep(string a)
	{
		this.BucketName = a;
		base.SetSubresource(ResourceLoader.LookupString(50352));
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		// The parsed choice is passed to ChoiceCache.Instance.Store keyed by Account and the bucket after every load.
		this.Choice = ChoiceSetting.FromXml(base.GetText(null, null));
		ChoiceCache.Instance.Store(this.Account, this.BucketName,
			this.Choice.choice);
		base.LogSummary(ResourceLoader.LookupString(50343) + this.BucketName + ResourceLoader.LookupString(49996) +
			ChoiceMap.Instance[this.Choice.choice] + ResourceLoader.LookupString(49780));
	}

	private ChoiceSetting setting = new ChoiceSetting();
}
