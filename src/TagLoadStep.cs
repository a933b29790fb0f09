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
		return ResourceLoader.LookupString(53477) + this.bs_;
	}

	public TagLoadStep(string a)
	{
		this.bs_ = a;
		base.g(ResourceLoader.LookupString(49207));
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.aw();
		try
		{
			// On a WebException whose hb matches the allowed value, Tags keeps its prior value
			// (initially empty) and the step still logs success.
			this.Tags = TagCollection.FromXml(base.aj(null, null));
		}
		catch (WebException e)
		{
			base.an(e);
			// an(e) runs before the check, so every web error passes through it, whether rethrown
			// or not.
			if (ResourceLoader.LookupString(49188) != this.hb)
			{
				throw;
			}
		}
		base.ax(ResourceLoader.LookupString(49402) + this.bs_);
	}

	private TagCollection tags = new TagCollection();
}
