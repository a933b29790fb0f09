internal sealed class QuaternaryNameOption : OptionBase
{
    public override string Label => StringTable.bi(56264);

    protected override string SectionName => StringTable.bi(54278);

    protected override string FieldName => StringTable.bi(54331);

    protected override string DefaultValue => StringTable.bi(54655);

    public override string ReadValue(Item item)
    {
        return ValueMap.a[item.ap.k];
    }

    public override void WriteValue(Item item, string value)
    {
        item.ap.k = ValueMap.a[value];
    }
}
