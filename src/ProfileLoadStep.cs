using System.Net;

// ReSharper disable once CheckNamespace
internal sealed class ProfileLoadStep : JobBase
{
	private SettingValue profile;

	public SettingValue Profile
	{
		get
		{
			return this.profile;
		}
		private set
		{
			this.profile = value;
		}
	}

	protected override string Label()
	{
		return ResourceLoader.LookupString(50042) + this.BucketName;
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
			// When the WebException is swallowed, Profile stays unset and the log line that reads
			// Kind and Describe() from it is skipped.
			this.Profile = SettingValueSerializer.Read(base.GetText(null, null));
		}
		catch (WebException e)
		{
			base.ReadError(e);
			// Only an ErrorCode equal to this value is tolerated; any other web error is rethrown after
			// ReadError(e).
			if (ResourceLoader.LookupString(49995) != this.ErrorCode)
			{
				throw;
			}
		}
		if (this.Profile != null)
		{
			base.LogSummary(ResourceLoader.LookupString(49671) + this.BucketName + ResourceLoader.LookupString(49526) + KindNames3.LowercaseValues.NameOf(this.Profile.Kind) + ResourceLoader.LookupString(49531) +
				this.Profile.Describe() + ResourceLoader.LookupString(49510));
		}
	}
}
