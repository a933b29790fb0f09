// ReSharper disable once CheckNamespace
internal sealed class SyncStep : JobBase
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(72442) + this.BucketName;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		// Any exception from DeleteText propagates, and the summary below is not logged.
		base.DeleteText(null);
		base.LogSummary(ResourceLoader.LookupString(72380) + this.BucketName);
	}
}
