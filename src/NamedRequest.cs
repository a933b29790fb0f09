internal sealed class NamedRequest : LocalCopyTask
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(49166) + this.BucketName + ResourceLoader.LookupString(49335) + this.ObjectKey + ResourceLoader.LookupString(49285);
	}

	/// <summary>
	/// The region is passed through StringUtil.AppendSlash before it is stored. The other request types take
	/// it from a SessionToken instead.
	/// </summary>
	public NamedRequest(string bucket, string region)
	{
		this.BucketName = bucket;
		this.ObjectKey = StringUtil.AppendSlash(region);
	}

	public override void Execute()
	{
		if (base.IsCancelled)
		{
			return;
		}
		this.Begin();
		// ge is set before ar and the read from offset 0, so the transfer starts from the
		// beginning.
		this.ge = true;
		this.TryResolve();
		this.ShowInfo(this.ObjectKey);
		this.ReadFrom(0L);
		this.PutText(null, null);
		this.LogSummary(ResourceLoader.LookupString(65392) + this.BucketName + ResourceLoader.LookupString(65386) + this.ObjectKey);
	}

	public override string ToString()
	{
		return ResourceLoader.LookupString(65335) + this.BucketName + ResourceLoader.LookupString(65497) + this.ObjectKey;
	}
}
