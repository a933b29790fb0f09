// ReSharper disable once CheckNamespace
internal sealed class ModeSaveStep : JobBase
{
	/// <summary>
	/// BoolLabelMap renders this setting's Mode both in Label and in the summary.
	/// </summary>
	private readonly ModeSetting3 setting;

	protected override string Label()
	{
		return string.Concat(new string[]
		{
			ResourceLoader.LookupString(53942),
			this.BucketName,
			ResourceLoader.LookupString(53888),
			BoolLabelMap.Instance[this.setting.Mode],
			ResourceLoader.LookupString(53903)
		});
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		// Describe() supplies the request body, and the summary is logged only after PutText
		// returns without throwing.
		base.PutText(this.setting.Describe(), null);
		base.LogSummary(string.Concat(new string[]
		{
			ResourceLoader.LookupString(53607),
			this.BucketName,
			ResourceLoader.LookupString(53532),
			BoolLabelMap.Instance[this.setting.Mode],
			ResourceLoader.LookupString(53531)
		}));
	}
}
