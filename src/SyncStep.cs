// ReSharper disable once CheckNamespace
internal sealed class SyncStep : JobBase
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(72442) + this.bs_;
	}

	public override void Execute()
	{
		// A step flagged by bd_ runs nothing and logs nothing.
		if (this.IsCancelled)
		{
			return;
		}
		base.aw();
		base.ak(null);
		base.ax(ResourceLoader.LookupString(72380) + this.bs_);
	}
}
