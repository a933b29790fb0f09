internal sealed class ItemRecord
{
    public string ObjectKey;
}
