using System.Net;

// ReSharper disable once CheckNamespace
internal sealed class TagLoadStep : JobBase
{
	public TagCollection Tags
	{
		get
		{
			return this.tags;
		}
		private set
		{
			this.tags = value;
		}
	}

	protected override string Label()
	{
		return ResourceLoader.LookupString(53477) + this.BucketName;
	}

	public TagLoadStep(string a)
	{
		this.BucketName = a;
		base.SetSubresource(ResourceLoader.LookupString(49207));
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		try
		{
			// On a WebException whose ErrorCode matches the allowed value, Tags keeps its prior value
			// (initially empty) and the step still logs success.
			this.Tags = TagCollection.FromXml(base.GetText(null, null));
		}
		catch (WebException e)
		{
			base.ReadError(e);
			// ReadError(e) runs before the check, so every web error passes through it, whether rethrown
			// or not.
			if (ResourceLoader.LookupString(49188) != this.ErrorCode)
			{
				throw;
			}
		}
		base.LogSummary(ResourceLoader.LookupString(49402) + this.BucketName);
	}

	private TagCollection tags = new TagCollection();
}
