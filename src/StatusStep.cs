// ReSharper disable once CheckNamespace
internal sealed class StatusStep : JobBase
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(53010) + this.bs_;
	}

	public StatusStep(string a)
	{
		this.bs_ = a;
		// The constructor sets the bucket name before the base g call.
		base.g(ResourceLoader.LookupString(53227));
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.aw();
		base.ak(null);
		base.ax(ResourceLoader.LookupString(53172) + this.bs_);
	}
}
