// ReSharper disable once CheckNamespace
internal sealed class ProfileSaveStep : JobBase
{
	/// <summary>
	/// SettingValueSerializer.Write turns this profile into the body, and its Kind and Describe()
	/// fill the log line.
	/// </summary>
	private readonly SettingValue profile;

	protected override string Label()
	{
		return ResourceLoader.LookupString(49508) + this.BucketName;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		// Serialization and PutText both run before logging, so the summary appears only after the
		// write returns.
		base.PutText(SettingValueSerializer.Write(this.profile), null);
		base.LogSummary(ResourceLoader.LookupString(49463) + this.BucketName + ResourceLoader.LookupString(49418) +
			KindNames3.LowercaseValues.NameOf(this.profile.Kind) + ResourceLoader.LookupString(49580) +
			this.profile.Describe() + ResourceLoader.LookupString(65394));
	}
}
