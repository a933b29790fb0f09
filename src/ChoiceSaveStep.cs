// ReSharper disable once CheckNamespace
internal sealed class ChoiceSaveStep : JobBase
{
	private readonly ChoiceSetting setting;

	protected override string Label()
	{
		return string.Concat(new string[]
		{
			ResourceLoader.LookupString(52948),
			this.BucketName,
			ResourceLoader.LookupString(50254),
			ChoiceMap.Instance[this.setting.choice],
			ResourceLoader.LookupString(50228)
		});
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		base.PutText(this.setting.ToMarkup(), null);
		// Passed to ChoiceCache.Instance.Store only after PutText returns, so a failed write leaves that record unchanged.
		ChoiceCache.Instance.Store(this.Account, this.BucketName, this.setting.choice);
		base.LogSummary(ResourceLoader.LookupString(50226) + this.BucketName + ResourceLoader.LookupString(50033) +
			ChoiceMap.Instance[this.setting.choice] + ResourceLoader.LookupString(50044));
	}
}
