internal sealed class TertiaryNameOption : OptionBase
{
    public override string Label => StringTable.bi(55828);

    protected override string SectionName => StringTable.bi(55861);

    protected override string FieldName => StringTable.bi(56059);

    protected override string DefaultValue => StringTable.bi(55954);

    public override string ReadValue(Item item)
    {
        return ValueMap.a[item.ao.k];
    }

    public override void WriteValue(Item item, string value)
    {
        item.ao.k = ValueMap.a[value];
    }
}
