sealed class KeyAccessor : RecordAccessor
{
    public override string CommandName => StringTable.bh(14645);

    protected override string Label => StringTable.bh(14626);

    protected override string Summary => StringTable.bh(14690);

    protected override string Caption => StringTable.bh(14699);

    public override string ReadKey(RecordEntry entry)
    {
        return xv.a[entry.ar.k];
    }

    public override void WriteKey(RecordEntry entry, string value)
    {
        entry.ar.k = xv.a[value];
    }
}
