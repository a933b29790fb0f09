/// <summary>
/// Computes an MSB-first 64-bit CRC over a byte array. The static constructor builds a 256-entry
/// table once, and each input byte is folded in with one lookup and an 8-bit shift. The caller
/// supplies the start value and the final XOR.
/// </summary>
internal sealed class Crc64
{
	private const ulong Polynomial = 4823603603198064275uL;

	private static ulong[] table = new ulong[256];

	static Crc64()
	{
		for (int i = 0; i < 256; i++)
		{
			table[i] = ComputeTableEntry(i, Polynomial);
		}
	}

	public static ulong ComputeHash(byte[] data, ulong initial = 0uL, ulong finalXor = 0uL)
	{
		ulong crc = initial;
		for (int i = 0; i < data.Length; i++)
		{
			crc = Crc64.UpdateCrc(table, data[i], crc);
		}
		return crc ^ finalXor;
	}

	private static ulong ComputeTableEntry(int index, ulong polynomial)
	{
		ulong topBit = 9223372036854775808uL;
		ulong mask = ulong.MaxValue;
		ulong value = (ulong)index;
		// Moves the index into the top byte so the eight shifts divide it from the highest bit
		// down.
		value <<= 56;
		for (int bit = 0; bit < 8; bit++)
		{
			if ((value & topBit) != 0)
			{
				value = (value << 1) ^ polynomial;
			}
			else
			{
				value <<= 1;
			}
		}
		return value & mask;
	}

	private static ulong UpdateCrc(ulong[] lookup, byte value, ulong crc)
	{
		// The CRC's top byte XOR the input byte selects the entry, and the left shift by 8
		// discards that consumed byte.
		return lookup[((crc >> 56) ^ value) & 255uL] ^ (crc << 8);
	}
}
