internal sealed class TertiaryTextSetting
    : OptionSettingBase
{
    public override string Key => StringTable.Get(47508);

    protected override string Heading => StringTable.Get(47462);

    protected override string Summary => StringTable.Get(47441);

    protected override string Tooltip => StringTable.Get(47450);

    public override string ReadValue(SettingsRecord record)
    {
        return TextCodec.ToText(record.TertiaryText.Value);
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.TertiaryText.Value = TextCodec.FromText(value);
    }
}
