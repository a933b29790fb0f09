sealed class AltKeyAccessor : RecordAccessor
{
    public override string CommandName => StringTable.bh(9808);

    protected override string Label => StringTable.bh(9914);

    protected override string Summary => StringTable.bh(9979);

    protected override string Caption => StringTable.bh(9952);

    public override string ReadAltKey(RecordEntry entry)
    {
        return xv.a[entry.s.k];
    }

    public override void WriteAltKey(RecordEntry entry, string value)
    {
        entry.s.k = xv.a[value];
    }
}
