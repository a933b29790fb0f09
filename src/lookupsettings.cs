/// <summary>
/// Maps a stored value to display text and back through ValueMap.a.
/// </summary>
internal sealed class FirstLookupSetting : SettingBase {
	public override string SettingName => Localizer.bh(3941);

	protected override string ConfigKey => Localizer.bh(4030);

	protected override string ValueLabel => Localizer.bh(3976);

	protected override string Hint => Localizer.bh(4095);

	public override string ReadValue(Target target) {
		// Reading throws if the stored k has no entry in ValueMap.a.
		return ValueMap.a[target.ab.k];
	}

	public override void WriteValue(Target target, string value) {
		// Writing throws for any value that is not a key in ValueMap.a.
		target.ab.k = ValueMap.a[value];
	}
}

/// <summary>
/// Same lookup as the first setting, but on target.ac.
/// </summary>
internal sealed class SecondLookupSetting : SettingBase {
	public override string SettingName => Localizer.bh(113);

	protected override string ConfigKey => Localizer.bh(120);

	protected override string ValueLabel => Localizer.bh(184);

	protected override string Hint => Localizer.bh(175);

	public override string ReadValue(Target target) {
		return ValueMap.a[target.ac.k];
	}

	public override void WriteValue(Target target, string value) {
		target.ac.k = ValueMap.a[value];
	}
}

/// <summary>
/// Same lookup on target.am, but built on ClassSettingBase.
/// </summary>
internal sealed class ThirdLookupSetting : ClassSettingBase {
	public override string SettingName => Localizer.bh(1071);

	protected override string ConfigKey => Localizer.bh(1053);

	protected override string ValueLabel => Localizer.bh(1104);

	protected override string Hint => Localizer.bh(1247);

	public override string ReadValue(Target target) {
		return ValueMap.a[target.am.k];
	}

	public override void WriteValue(Target target, string value) {
		target.am.k = ValueMap.a[value];
	}
}
