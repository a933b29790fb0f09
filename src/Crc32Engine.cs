/// <summary>
/// Passes one fixed constant to the Crc32 base constructor and adds nothing else.
/// </summary>
internal sealed class Crc32Engine : Crc32 {
    public Crc32Engine()
        : base(3988292384u)
    {
    }
}
