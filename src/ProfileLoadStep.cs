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
		return ResourceLoader.LookupString(50042) + this.bs_;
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
			// When the WebException is swallowed, Profile stays unset and the log line that reads
			// Kind and Describe() from it is skipped.
			this.Profile = SettingValueSerializer.Read(base.aj(null, null));
		}
		catch (WebException e)
		{
			base.an(e);
			// Only a hb equal to this value is tolerated; any other web error is rethrown after
			// an(e).
			if (ResourceLoader.LookupString(49995) != this.hb)
			{
				throw;
			}
		}
		if (this.Profile != null)
		{
			base.ax(ResourceLoader.LookupString(49671) + this.bs_ + ResourceLoader.LookupString(49526) + KindNames3.LowercaseValues.NameOf(this.Profile.Kind) + ResourceLoader.LookupString(49531) +
				this.Profile.Describe() + ResourceLoader.LookupString(49510));
		}
	}
}
