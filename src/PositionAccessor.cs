sealed class PositionAccessor : RecordCountAccessor
{
    public override string CommandName => StringTable.bh(9544);

    protected override string Label => StringTable.bh(9654);

    protected override string Summary => StringTable.bh(9712);

    protected override string Caption => StringTable.bh(9702);

    public override string ReadPosition(RecordEntry entry)
    {
        return entry.u.i.ToString();
    }

    public override void WritePosition(RecordEntry entry, string value)
    {
        entry.u.i = int.Parse(value);
    }
}
