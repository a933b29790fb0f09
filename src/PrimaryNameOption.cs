internal sealed class PrimaryNameOption : SettingBase
{
    public override string Label => StringTable.bi(55925);

    protected override string SectionName => StringTable.bi(52830);

    protected override string FieldName => StringTable.bi(52744);

    protected override string DefaultValue => StringTable.bi(52934);

    public override string ReadValue(Item item)
    {
        return ValueMap.a[item.ac.k];
    }

    public override void WriteValue(Item item, string value)
    {
        item.ac.k = ValueMap.a[value];
    }
}
