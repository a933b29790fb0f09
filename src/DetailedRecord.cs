internal sealed class DetailedRecord
{
    public string Url;
}
