// ReSharper disable once CheckNamespace
internal sealed class StatusStep : JobBase
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(53010) + this.BucketName;
	}

	/// <summary>
	/// SetSubresource runs at construction, before any Execute, so it is already set when
	/// DeleteText issues its request.
	/// </summary>
	public StatusStep(string a)
	{
		this.BucketName = a;
		base.SetSubresource(ResourceLoader.LookupString(53227));
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		base.DeleteText(null);
		base.LogSummary(ResourceLoader.LookupString(53172) + this.BucketName);
	}
}
