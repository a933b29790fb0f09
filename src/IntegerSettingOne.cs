internal sealed class IntegerSettingOne
    : IntegerSetting
{
    public override string Key => StringTable.Get(51082);

    protected override string Heading => StringTable.Get(51090);

    protected override string Summary => StringTable.Get(51067);

    protected override string Tooltip => StringTable.Get(51020);

    public override string ReadValue(SettingsRecord record)
    {
        return record.IntegerOne.ToString();
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.IntegerOne = int.Parse(value);
    }
}
