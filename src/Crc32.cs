using System.Security.Cryptography;

/// <summary>
/// Reflected CRC-32 over the given polynomial, initial value and final xor all ones; the hash is
/// written big-endian.
/// </summary>
internal abstract class Crc32 : HashAlgorithm
{
    private readonly uint[] table = new uint[256];

    private uint crc;

    protected Crc32(uint polynomial)
    {
        for (uint i = 0; i < 256; i++)
        {
            uint value = i;
            for (int bit = 0; bit < 8; bit++)
                value = (value & 1) != 0 ? (value >> 1) ^ polynomial : value >> 1;
            table[i] = value;
        }
        HashSizeValue = 32;
        Initialize();
    }

    public override void Initialize()
    {
        crc = 0xFFFFFFFFu;
    }

    protected override void HashCore(byte[] array, int ibStart, int cbSize)
    {
        for (int i = ibStart; i < ibStart + cbSize; i++)
            crc = (crc >> 8) ^ table[(crc ^ array[i]) & 0xFF];
    }

    protected override byte[] HashFinal()
    {
        uint value = ~crc;
        return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
    }
}

/// <summary>
/// The 128-bit content digest (algorithm 99) servers check a body against.
/// </summary>
internal sealed class CustomHashD : HashAlgorithm
{
    private readonly MD5 md5 = MD5.Create();

    public CustomHashD()
    {
        HashSizeValue = 128;
    }

    public override void Initialize()
    {
        md5.Initialize();
    }

    protected override void HashCore(byte[] array, int ibStart, int cbSize)
    {
        md5.TransformBlock(array, ibStart, cbSize, null, 0);
    }

    protected override byte[] HashFinal()
    {
        md5.TransformFinalBlock(new byte[0], 0, 0);
        return md5.Hash;
    }
}
