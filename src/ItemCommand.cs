internal sealed class ItemCommand : SyncJob
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(47907) + this.BucketName + ResourceLoader.LookupString(47913) + this.ObjectKey;
	}
	/// <summary>
	/// A null token leaves the key and label null, and Execute then skips the send.
	/// </summary>
	public ItemCommand(string name, SessionToken token)
	{
		this.BucketName = name;
		this.ObjectKey = ((null == token) ? null : token.Key);
		this.VersionId = ((null == token) ? null : token.Label);
	}
	public override void Execute()
	{
		// The base run comes first, and IsStopping is checked only after it, so the base can stop this
		// job early.
		base.Execute();
		if (this.IsStopping)
		{
			return;
		}
		this.Begin();
		if (!string.IsNullOrEmpty(this.ObjectKey))
		{
			SessionToken[] array = new SessionToken[]
			{
				new SessionToken(this.ObjectKey, this.VersionId)
			};
			this.SendAndWait(this.BucketName, array);
		}
		this.ProcessFiltered();
		this.DeleteText(null);
		this.LogSummary(ResourceLoader.LookupString(47895) + this.BucketName + ResourceLoader.LookupString(48064) + this.ObjectKey);
	}
}
