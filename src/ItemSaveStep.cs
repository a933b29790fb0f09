// ReSharper disable once CheckNamespace
internal sealed class ItemSaveStep : JobBase
{
	private readonly rg item;

	protected override string Label()
	{
		return ResourceLoader.LookupString(52386) + this.bs_;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.aw();
		// The body comes from item.a(); the log names the item through item.c().
		base.al(this.item.a(), null);
		base.ax(ResourceLoader.LookupString(52090) + this.bs_ + ResourceLoader.LookupString(52180) + this.item.c() + ResourceLoader.LookupString(50864));
	}
}
