// ReSharper disable once CheckNamespace
internal sealed class ProfileSaveStep : JobBase
{
	private readonly SettingValue profile;

	protected override string Label()
	{
		return ResourceLoader.LookupString(49508) + this.bs_;
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.aw();
		// The serialised form goes out as the body; the log then repeats the kind name and
		// Describe().
		base.al(SettingValueSerializer.Write(this.profile), null);
		base.ax(ResourceLoader.LookupString(49463) + this.bs_ + ResourceLoader.LookupString(49418) +
			KindNames3.LowercaseValues.NameOf(this.profile.Kind) + ResourceLoader.LookupString(49580) +
			this.profile.Describe() + ResourceLoader.LookupString(65394));
	}
}
