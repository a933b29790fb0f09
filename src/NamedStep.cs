// ReSharper disable once CheckNamespace
internal sealed class NamedStep : JobBase
{
	/// <summary>
	/// Used only in label and log text; DeleteText is called without it.
	/// </summary>
	private readonly string name;

	protected override string Label()
	{
		return ResourceLoader.LookupString(52667) + this.name + ResourceLoader.LookupString(52620) + this.BucketName;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		// The summary is logged after DeleteText returns, so an exception skips it.
		base.DeleteText(null);
		base.LogSummary(ResourceLoader.LookupString(52344) + this.name + ResourceLoader.LookupString(52411) + this.BucketName + ResourceLoader.LookupString(52082));
	}
}
