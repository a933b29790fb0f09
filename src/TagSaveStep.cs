// ReSharper disable once CheckNamespace
internal sealed class TagSaveStep : JobBase
{
	private readonly TagCollection tags;

	protected override string Label()
	{
		return ResourceLoader.LookupString(65071) + this.bs_;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.aw();
		// The tag set is sent as built; an empty set still sends the wrapper.
		base.al(this.tags.ToMarkup(), null);
		base.ax(ResourceLoader.LookupString(65251) + this.bs_);
	}
}
