// ReSharper disable once CheckNamespace
internal sealed class ItemSaveStep : JobBase
{
	private readonly rg item;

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
		// The body comes from item.a(); the log names the item through item.c().
		base.PutText(this.item.a(), null);
		base.LogSummary(ResourceLoader.LookupString(52090) + this.BucketName + ResourceLoader.LookupString(52180) + this.item.c() + ResourceLoader.LookupString(50864));
	}
}
