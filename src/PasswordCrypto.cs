/*
 * Encrypts a UTF-8 string with a password and reverses it, packing everything needed for
 * decryption into one Base64 string. EncryptString derives an AES key and an HMAC key from the
 * password with PBKDF2, encrypts the text, lays out header, counts, salt, IV and ciphertext with
 * BuildMessage, and appends an HMAC-SHA256 tag over those bytes. DecryptString goes back along the
 * same path: TryParseMessage checks the layout, the tag is verified before any decryption, and any
 * failure yields null.
 */
using System;
using System.Text;

internal static class PasswordCrypto
{
    /// <summary>
    /// ASCII bytes of a looked-up string. They open every message, and TryParseMessage rejects
    /// input whose first bytes differ.
    /// </summary>
    private static readonly byte[] Header = Encoding.ASCII.GetBytes(ResourceLoader.LookupString(96506));

    /// <summary>
    /// Returns an empty string, not null, when either argument is null or empty. Each call draws a
    /// fresh salt and IV, so the same text and password give different output each time.
    /// </summary>
    public static string EncryptString(string text, string password)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(password))
            return string.Empty;

        byte[] salt = RandomBytes(16);
        byte[] iv256 = RandomBytes(16);
        byte[] encKey, macKey;
        DeriveKeys(password, salt, 10000, out encKey, out macKey);

        byte[] payload = Encrypt(Encoding.UTF8.GetBytes(text), encKey, iv256);
        // 32 is the tag length recorded in the message. It must equal the HMAC-SHA256 output size
        // appended after it, and TryParseMessage requires exactly that value.
        byte[] message = BuildMessage(10000, salt, iv256, payload, 32);

        byte[] tag;
        // The tag covers the whole serialized message, header and counts included, so changing any
        // field, not only the ciphertext, makes DecryptString reject it.
        using (var hmac = new System.Security.Cryptography.HMACSHA256(macKey))
            tag = hmac.ComputeHash(message);

        using (var output = new System.IO.MemoryStream())
        {
            output.Write(message, 0, message.Length);
            output.Write(tag, 0, tag.Length);
            return Convert.ToBase64String(output.ToArray());
        }
    }

    /// <summary>
    /// Returns empty for empty input, but null for bad Base64, a malformed layout, a wrong password
    /// or altered data, since these fail parsing or the tag check alike.
    /// </summary>
    public static string DecryptString(string text, string password)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(password))
            return string.Empty;

        byte[] blob;
        try { blob = Convert.FromBase64String(text); }
        catch (FormatException) { return null; }

        int iterationCount, signedLength;
        byte[] salt, iv256, payload, tag;
        if (!TryParseMessage(blob, out iterationCount, out salt, out iv256, out payload, out tag, out signedLength))
            return null;

        byte[] encKey, macKey;
        // Uses the iteration count read from the message, so a message made with any count the
        // parser accepts still decrypts.
        DeriveKeys(password, salt, iterationCount, out encKey, out macKey);

        byte[] calculatedTag;
        using (var hmac = new System.Security.Cryptography.HMACSHA256(macKey))
            calculatedTag = hmac.ComputeHash(blob, 0, signedLength);

        // The tag is checked before Decrypt runs, so the cipher only sees data the tag covers. The
        // catch below handles padding errors that remain.
        if (!FixedTimeEquals(tag, calculatedTag))
            return null;

        try
        {
            byte[] clear = Decrypt(payload, encKey, iv256);
            return Encoding.UTF8.GetString(clear);
        }
        catch (System.Security.Cryptography.CryptographicException) { return null; }
    }

    /// <summary>
    /// BinaryWriter writes each int as four little-endian bytes. After the header come two bytes of
    /// value 1, five ints, then salt, IV and ciphertext. Example: with an H-byte header and 5 bytes
    /// of text padded to 16, the message is H + 2 + 20 + 16 + 16 + 16 = H + 70 bytes.
    /// </summary>
    private static byte[] BuildMessage(int iterationCount, byte[] salt, byte[] iv256, byte[] payload, int tagLength)
    {
        using (var ms = new System.IO.MemoryStream())
        using (var writer = new System.IO.BinaryWriter(ms))
        {
            writer.Write(Header);
            writer.Write((byte)1);
            writer.Write((byte)1);
            writer.Write(iterationCount);
            writer.Write(salt.Length);
            writer.Write(iv256.Length);
            writer.Write(payload.Length);
            writer.Write(tagLength);
            writer.Write(salt);
            writer.Write(iv256);
            writer.Write(payload);
            writer.Flush();
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Mirrors BuildMessage and fills the out values only as far as parsing gets, so callers must
    /// ignore them when it returns false.
    /// </summary>
    private static bool TryParseMessage(
        byte[] message,
        out int iterationCount,
        out byte[] salt,
        out byte[] iv256,
        out byte[] payload,
        out byte[] tag,
        out int signedLength)
    {
        iterationCount = 0;
        salt = null;
        iv256 = null;
        payload = null;
        tag = null;
        signedLength = 0;

        try
        {
            using (var ms = new System.IO.MemoryStream(message))
            using (var reader = new System.IO.BinaryReader(ms))
            {
                byte[] header = reader.ReadBytes(Header.Length);
                if (!FixedTimeEquals(header, Header))
                    return false;
                if (reader.ReadByte() != 1 || reader.ReadByte() != 1)
                    return false;

                iterationCount = reader.ReadInt32();
                int saltLength = reader.ReadInt32();
                int ivLength = reader.ReadInt32();
                int payloadFieldLength = reader.ReadInt32();
                int tagLength = reader.ReadInt32();

                // Bounding the counts keeps a malformed message from demanding very long key
                // derivation before the tag can be checked.
                if (iterationCount <= 0 || iterationCount > 1000000 ||
                    saltLength != 16 || ivLength != 16 || tagLength != 32 || payloadFieldLength <= 0)
                    return false;

                // ReadBytes returns fewer bytes at the end of the stream instead of throwing,
                // which is why each read is followed by a length check.
                salt = reader.ReadBytes(saltLength);
                if (salt.Length != saltLength)
                    return false;

                iv256 = reader.ReadBytes(ivLength);
                if (iv256.Length != ivLength)
                    return false;

                payload = reader.ReadBytes(payloadFieldLength);
                if (payload.Length != payloadFieldLength)
                    return false;

                // Position here marks the end of the signed region, H + 70 in the example above.
                // The 32-byte tag must then end exactly at the stream's end, so trailing bytes are
                // rejected.
                signedLength = checked((int)ms.Position);
                tag = reader.ReadBytes(tagLength);
                return tag.Length == tagLength && ms.Position == ms.Length;
            }
        }
        catch (System.IO.EndOfStreamException) { return false; }
        catch (System.IO.IOException) { return false; }
        catch (OverflowException) { return false; }
    }

    private static void DeriveKeys(string password, byte[] salt, int iterationCount, out byte[] encKey, out byte[] macKey)
    {
        // Runs PBKDF2 with SHA-256 over the UTF-8 password. The 64 bytes are split: the first 32
        // for AES-256 and the last 32 for HMAC, so the two keys never overlap.
        using (var pbkdf2 = new System.Security.Cryptography.Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt, iterationCount, System.Security.Cryptography.HashAlgorithmName.SHA256))
        {
            var keys = pbkdf2.GetBytes(64);
            encKey = new byte[32];
            macKey = new byte[32];
            Buffer.BlockCopy(keys, 0, encKey, 0, encKey.Length);
            Buffer.BlockCopy(keys, encKey.Length, macKey, 0, macKey.Length);
        }
    }

    private static byte[] Encrypt(byte[] plain, byte[] encKey, byte[] iv256)
    {
        using (var aes = System.Security.Cryptography.Aes.Create())
        {
            // CBC with PKCS7 always adds padding: 5 bytes of text become 16, and exactly 16 bytes
            // become 32.
            aes.KeySize = 256;
            aes.Mode = System.Security.Cryptography.CipherMode.CBC;
            aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            aes.BlockSize = 128;
            aes.Key = encKey;
            aes.IV = iv256;
            using (System.Security.Cryptography.ICryptoTransform encryptor = aes.CreateEncryptor())
            using (var output = new System.IO.MemoryStream())
            using (var crypto = new System.Security.Cryptography.CryptoStream(output, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
            {
                crypto.Write(plain, 0, plain.Length);
                // Writes the padded last block. Without this call the output would lack its final
                // block.
                crypto.FlushFinalBlock();
                return output.ToArray();
            }
        }
    }

    private static byte[] Decrypt(byte[] cipher, byte[] encKey, byte[] iv256)
    {
        using (var aes = System.Security.Cryptography.Aes.Create())
        {
            aes.KeySize = 256;
            aes.Mode = System.Security.Cryptography.CipherMode.CBC;
            aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            aes.BlockSize = 128;
            aes.Key = encKey;
            aes.IV = iv256;
            using (System.Security.Cryptography.ICryptoTransform decryptor = aes.CreateDecryptor())
            using (var input = new System.IO.MemoryStream(cipher))
            using (var crypto = new System.Security.Cryptography.CryptoStream(input, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
            using (var output = new System.IO.MemoryStream())
            {
                // Bad padding surfaces here as a CryptographicException, which DecryptString turns
                // into null.
                crypto.CopyTo(output);
                return output.ToArray();
            }
        }
    }

    private static byte[] RandomBytes(int size)
    {
        byte[] result = new byte[size];
        using (System.Security.Cryptography.RandomNumberGenerator random = System.Security.Cryptography.RandomNumberGenerator.Create())
            random.GetBytes(result);
        return result;
    }

    /// <summary>
    /// Visits every index up to the longer length, counting missing bytes as zero, and folds in the
    /// XOR of the lengths. The work therefore does not depend on where the bytes differ. For
    /// lengths 3 and 4 that XOR is 7, which is already nonzero.
    /// </summary>
    private static bool FixedTimeEquals(byte[] left, byte[] right)
    {
        if (left == null || right == null) return false;
        int difference = left.Length ^ right.Length;
        for (int i = 0; i < Math.Max(left.Length, right.Length); i++)
        {
            byte x = i < left.Length ? left[i] : (byte)0;
            byte y = i < right.Length ? right[i] : (byte)0;
            difference |= x ^ y;
        }
        return difference == 0;
    }
}
