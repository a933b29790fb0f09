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
		return ResourceLoader.LookupString(50408) + this.bs_;
	}

	public ChoiceLoadStep(string a)
	{
		this.bs_ = a;
		base.g(ResourceLoader.LookupString(50352));
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.aw();
		// The parsed choice is passed to ht.b.f keyed by ha and the bucket after every load.
		this.Choice = ChoiceSetting.FromXml(base.aj(null, null));
		ht.b.f(this.ha, this.bs_,
			this.Choice.choice);
		base.ax(ResourceLoader.LookupString(50343) + this.bs_ + ResourceLoader.LookupString(49996) +
			ChoiceMap.Instance[this.Choice.choice] + ResourceLoader.LookupString(49780));
	}

	private ChoiceSetting setting = new ChoiceSetting();
}
