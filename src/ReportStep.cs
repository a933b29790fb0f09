// ReSharper disable once CheckNamespace
internal sealed class ReportStep : JobBase
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(63223) + this.bs_;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.aw();
		base.ak(null);
		base.ax(ResourceLoader.LookupString(62813) + this.bs_ + ResourceLoader.LookupString(62578));
	}
}
