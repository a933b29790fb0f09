// ReSharper disable once CheckNamespace
internal sealed class ReportStep : JobBase
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(63223) + this.BucketName;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		// The summary below is logged only if DeleteText returns without throwing.
		base.DeleteText(null);
		base.LogSummary(ResourceLoader.LookupString(62813) + this.BucketName + ResourceLoader.LookupString(62578));
	}
}
