internal sealed class IntegerSettingTwo
    : IntegerSetting
{
    public override string Key => StringTable.Get(51002);

    protected override string Heading => StringTable.Get(50956);

    protected override string Summary => StringTable.Get(50423);

    protected override string Tooltip => StringTable.Get(50424);

    public override string ReadValue(SettingsRecord record)
    {
        return record.IntegerTwo.ToString();
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.IntegerTwo = int.Parse(value);
    }
}
