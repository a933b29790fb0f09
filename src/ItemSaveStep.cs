// ReSharper disable once CheckNamespace
internal sealed class ItemSaveStep : JobBase
{
	private readonly BucketConfigItem item;

	protected override string Label()
	{
		return ResourceLoader.LookupString(52386) + this.BucketName;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		// The body comes from item.GetXml(); the log names the item through item.GetId().
		base.PutText(this.item.GetXml(), null);
		base.LogSummary(ResourceLoader.LookupString(52090) + this.BucketName + ResourceLoader.LookupString(52180) + this.item.GetId() + ResourceLoader.LookupString(50864));
	}
}
