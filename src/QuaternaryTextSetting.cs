internal sealed class QuaternaryTextSetting
    : OptionSettingBase
{
    public override string Key => StringTable.Get(50931);

    protected override string Heading => StringTable.Get(50895);

    protected override string Summary => StringTable.Get(50820);

    protected override string Tooltip => StringTable.Get(50829);

    public override string ReadValue(SettingsRecord record)
    {
        return TextCodec.ToText(record.QuaternaryText.Value);
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.QuaternaryText.Value = TextCodec.FromText(value);
    }
}
