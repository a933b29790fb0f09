internal sealed class RecordEntry
{
    public string Author;
}
