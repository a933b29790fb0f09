// ReSharper disable once CheckNamespace
internal sealed class TagSaveStep : JobBase
{
	/// <summary>
	/// This tag set's ToMarkup output becomes the request body, with each entry and the name
	/// escaped.
	/// </summary>
	private readonly TagCollection tags;

	protected override string Label()
	{
		return ResourceLoader.LookupString(65071) + this.BucketName;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		base.PutText(this.tags.ToMarkup(), null);
		base.LogSummary(ResourceLoader.LookupString(65251) + this.BucketName);
	}
}
