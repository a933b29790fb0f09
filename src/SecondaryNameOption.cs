internal sealed class SecondaryNameOption : SettingBase
{
    public override string Label => StringTable.bi(52876);

    protected override string SectionName => StringTable.bi(52883);

    protected override string FieldName => StringTable.bi(53016);

    protected override string DefaultValue => StringTable.bi(49617);

    public override string ReadValue(Item item)
    {
        return ValueMap.a[item.ad.k];
    }

    public override void WriteValue(Item item, string value)
    {
        item.ad.k = ValueMap.a[value];
    }
}
