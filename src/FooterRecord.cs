/// <summary>
/// Its element takes the class's name, as the code holds no name for it.
/// </summary>
internal sealed class FooterRecord : PlainRecord
{
    protected override string ElementName
    {
        get
        {
            return nameof(FooterRecord);
        }
    }
}
