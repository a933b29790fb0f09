internal sealed class TextSettingFive
    : MegabyteSettingBase
{
    public override string Key => StringTable.Get(50231);

    protected override string Heading => StringTable.Get(50178);

    protected override string Summary => StringTable.Get(50687);

    protected override string Tooltip => StringTable.Get(50624);

    public override string ReadValue(SettingsRecord record)
    {
        return TextCodec.ToText(record.FifthText.Value);
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.FifthText.Value = TextCodec.FromText(value);
    }
}
