internal sealed class PrimaryTextSetting
    : TextSettingBase
{
    public override string Key => StringTable.Get(47318);

    protected override string Heading => StringTable.Get(47326);

    protected override string Summary => StringTable.Get(47252);

    protected override string Tooltip => StringTable.Get(47261);

    public override string ReadValue(SettingsRecord record)
    {
        return TextCodec.ToText(record.PrimaryText.Value);
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.PrimaryText.Value = TextCodec.FromText(value);
    }
}
