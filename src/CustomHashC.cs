/*
 * Computes a 64-bit table-driven CRC through the HashAlgorithm pipeline: the static constructor
 * builds a 256-entry table once, Initialize presets the register to all ones, HashCore folds in
 * each byte, and HashFinal inverts the register and writes it out big-endian.
 */
using System.Security.Cryptography;

internal sealed class CustomHashC : HashAlgorithm
{
	private const ulong Polynomial = 11127430586519243189UL;

	static CustomHashC()
	{
		CustomHashC.table = new ulong[256];
		for (uint index = 0u; index < 256u; index++)
		{
			ulong value = index;
			for (int bit = 0; bit < 8; bit++)
			{
				// Shifts right once per bit, XORing in the polynomial whenever the bit shifted out
				// was 1.
				value = (((value & 1uL) != 0uL) ? (value >> 1 ^ CustomHashC.Polynomial) : (value >> 1));
			}
			CustomHashC.table[(int)index] = value;
		}
	}

	public CustomHashC()
	{
		base.HashSizeValue = 64;
		this.Initialize();
	}

	public override void Initialize()
	{
		this.crc = ulong.MaxValue;
	}

	protected override void HashCore(byte[] array, int ibStart, int cbSize)
	{
		for (int index = ibStart; index < ibStart + cbSize; index++)
		{
			byte value = array[index];
			// The low register byte XOR the input byte picks the table entry, which is XORed with
			// the register shifted right by 8.
			this.crc = (CustomHashC.table[value ^ (byte)this.crc] ^ this.crc >> 8);
		}
	}

	protected override byte[] HashFinal()
	{
		// With empty input the register stays all ones, so the result is eight zero bytes.
		ulong value = ~this.crc;
		byte[] result = new byte[8];
		result[0] = (byte)(value >> 56 & 255uL);
		result[1] = (byte)(value >> 48 & 255uL);
		result[2] = (byte)(value >> 40 & 255uL);
		result[3] = (byte)(value >> 32 & 255uL);
		result[4] = (byte)(value >> 24 & 255uL);
		result[5] = (byte)(value >> 16 & 255uL);
		result[6] = (byte)(value >> 8 & 255uL);
		result[7] = (byte)(value & 255uL);
		base.HashValue = result;
		return result;
	}

	private static readonly ulong[] table;

	private ulong crc;
}
