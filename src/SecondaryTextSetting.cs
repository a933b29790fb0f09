internal sealed class SecondaryTextSetting
    : TextSettingBase
{
    public override string Key => StringTable.Get(47143);

    protected override string Heading => StringTable.Get(47144);

    protected override string Summary => StringTable.Get(47592);

    protected override string Tooltip => StringTable.Get(47601);

    public override string ReadValue(SettingsRecord record)
    {
        return TextCodec.ToText(record.SecondaryText.Value);
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.SecondaryText.Value = TextCodec.FromText(value);
    }
}
