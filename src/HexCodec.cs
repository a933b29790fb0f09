/*
 * Converts between byte arrays and lowercase hex text. Decoding checks its input through
 * IsHexString, which uses the shared compiled HexPattern, and returns an empty array instead of
 * throwing on bad input.
 */
using System;
using System.Text.RegularExpressions;

internal static class HexCodec
{
	public static string ToHexString(byte[] a)
	{
		return BitConverter.ToString(a).Replace(ResourceLoader.LookupString(96988), string.Empty).ToLowerInvariant();
	}

	public static byte[] FromHexString(string a)
	{
		if (string.IsNullOrEmpty(a))
		{
			return new byte[0];
		}
		// An odd length would leave half a byte, so "abc" returns an empty array here.
		if (a.Length % 2 != 0)
		{
			return new byte[0];
		}
		if (!IsHexString(a))
		{
			return new byte[0];
		}
		byte[] array = new byte[a.Length / 2];
		// Each pair of characters becomes one byte, so "0aff" gives 0x0A and 0xFF if it passes the
		// pattern.
		for (int i = 0; i < array.Length; i++)
		{
			string text = a.Substring(i * 2, 2);
			array[i] = Convert.ToByte(text, 16);
		}
		return array;
	}

	public static bool IsHexString(string a)
	{
		return !string.IsNullOrEmpty(a) && HexPattern.IsMatch(a);
	}

	public static bool HasHexLength(string a, int b)
	{
		return IsHexString(a) && a.Length == b;
	}

	static readonly Regex HexPattern = new Regex(ResourceLoader.LookupString(96986), RegexOptions.Compiled);
}
