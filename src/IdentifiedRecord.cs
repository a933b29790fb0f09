/// <summary>
/// A Crc32 that only fixes the constant passed to its base constructor.
/// </summary>
internal sealed class IdentifiedRecord : Crc32
{
	public IdentifiedRecord() : base(2197175160u)
	{
	}
}
