internal sealed class IntegerSettingThree
    : IntegerSetting
{
    public override string Key => StringTable.Get(50352);

    protected override string Heading => StringTable.Get(50366);

    protected override string Summary => StringTable.Get(50275);

    protected override string Tooltip => StringTable.Get(50292);

    public override string ReadValue(SettingsRecord record)
    {
        return record.IntegerThree.ToString();
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.IntegerThree = int.Parse(value);
    }
}
