internal sealed class MegabyteSetting
    : MegabyteSettingBase
{
    public override string Key => StringTable.Get(50581);

    protected override string Heading => StringTable.Get(50538);

    protected override string Summary => StringTable.Get(50527);

    protected override string Tooltip => StringTable.Get(50470);

    public override string ReadValue(SettingsRecord record)
    {
        return (record.SizeThreshold.Bytes / 1024 / 1024).ToString();
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.SizeThreshold.Bytes = long.Parse(value) * 1024 * 1024;
    }
}
