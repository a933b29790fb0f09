sealed class CountAccessor : RecordCountAccessor
{
    public override string CommandName => StringTable.bh(9565);

    protected override string Label => StringTable.bh(9596);

    protected override string Summary => StringTable.bh(9675);

    protected override string Caption => StringTable.bh(9259);

    public override string ReadCount(RecordEntry entry)
    {
        return entry.t.i.ToString();
    }

    public override void WriteCount(RecordEntry entry, string value)
    {
        entry.t.i = int.Parse(value);
    }
}
