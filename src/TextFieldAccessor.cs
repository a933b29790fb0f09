sealed class TextFieldAccessor : RecordAccessor
{
    public override string CommandName => StringTable.bh(9758);

    protected override string Label => StringTable.bh(9741);

    protected override string Summary => StringTable.bh(9769);

    protected override string Caption => StringTable.bh(9847);

    public override string ReadValue(RecordEntry entry)
    {
        return entry.bl;
    }

    public override void WriteValue(RecordEntry entry, string value)
    {
        entry.bl = value;
    }
}
