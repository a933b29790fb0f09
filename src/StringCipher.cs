/// <summary>
/// Encrypts and decrypts strings under a password with AES-256 in GCM mode, written out by hand
/// from single-block AES, and returns the result as Base64. Encrypt draws a fresh random salt and
/// IV on each call, derives the key from the password and salt with PBKDF2, and binds the salt into
/// the tag as associated data. The output bytes are salt(16) | IV(16) | ciphertext | tag(16).
/// Decrypt splits that layout apart, recomputes the tag and compares it before it decrypts
/// anything. It returns null when the Base64, the length or the tag is bad.
/// </summary>
internal static class StringCipher {
    public static string Encrypt(string plainText, string password) {
        // Empty or null input returns an empty string rather than null. Decrypt treats empty input
        // the same way, so the two results match.
        if (string.IsNullOrEmpty(plainText) || string.IsNullOrEmpty(password)) return string.Empty;
        byte[] salt = RandomBytes(16);
        byte[] iv = RandomBytes(16);
        byte[] cipherText, tag;
        // The salt is passed as the associated data, so changing the stored salt makes the tag
        // check fail.
        GcmEncrypt(DeriveKey(password, salt), iv, salt, System.Text.Encoding.UTF8.GetBytes(plainText), out cipherText, out tag);
        using (var stream = new System.IO.MemoryStream()) {
            // The write order must match the offsets that Decrypt slices.
            stream.Write(salt, 0, salt.Length);
            stream.Write(iv, 0, iv.Length);
            stream.Write(cipherText, 0, cipherText.Length);
            stream.Write(tag, 0, tag.Length);
            return System.Convert.ToBase64String(stream.ToArray());
        }
    }

    public static string Decrypt(string encryptedText, string password) {
        if (string.IsNullOrEmpty(encryptedText) || string.IsNullOrEmpty(password)) return string.Empty;
        byte[] data;
        try {
            data = System.Convert.FromBase64String(encryptedText);
        } catch (System.FormatException) {
            return null;
        }
        // 48 bytes is salt, IV and tag with an empty ciphertext. Anything shorter cannot hold the
        // layout.
        if (data.Length < 48) return null;
        byte[] salt = Slice(data, 0, 16);
        byte[] iv = Slice(data, 16, 16);
        // For example, a 5-byte plaintext gives 53 bytes of data, so cipherLength is 53 - 48 = 5,
        // read from offset 32.
        int cipherLength = data.Length - 16 - 16 - 16;
        byte[] cipherText = Slice(data, 32, cipherLength);
        byte[] tag = Slice(data, data.Length - 16, 16);
        byte[] plain;
        // A wrong password and tampered data both come back as null, because either one makes the
        // tag differ.
        if (!GcmDecrypt(DeriveKey(password, salt), iv, salt, cipherText, tag, out plain)) return null;
        return System.Text.Encoding.UTF8.GetString(plain);
    }

    private static byte[] DeriveKey(string password, byte[] salt) {
        // PBKDF2 runs 10000 iterations with the class's default hash and takes 32 bytes for an
        // AES-256 key. The iteration count must stay the same, or existing ciphertext cannot be
        // decrypted.
        using (var derive = new System.Security.Cryptography.Rfc2898DeriveBytes(PasswordBytes(password), salt, 10000)) return derive.GetBytes(32);
    }

    private static byte[] PasswordBytes(string password) {
        byte[] bytes = new byte[password.Length];
        for (int index = 0; index < password.Length; index++) {
            // Each char becomes one byte. Convert.ToByte throws OverflowException for chars above
            // 255, so passwords are limited to that range.
            bytes[index] = System.Convert.ToByte(password[index]);
        }
        return bytes;
    }

    private static void GcmEncrypt(byte[] key, byte[] iv, byte[] aad, byte[] plain, out byte[] cipherText, out byte[] tag) {
        // The hash key is AES applied to an all-zero block. It feeds both GHASH and the initial
        // counter.
        byte[] hashKey = EncryptBlock(key, new byte[16]);
        byte[] counter = ComputeInitialCounter(hashKey, iv);
        // The initial counter itself is kept for masking the tag, so encryption starts one step
        // after it.
        cipherText = CounterTransform(key, Increment(counter), plain);
        byte[] hash = GHashData(hashKey, aad, cipherText);
        tag = Xor(EncryptBlock(key, counter), hash);
    }

    private static bool GcmDecrypt(byte[] key, byte[] iv, byte[] aad, byte[] cipherText, byte[] tag, out byte[] plain) {
        byte[] hashKey = EncryptBlock(key, new byte[16]);
        byte[] counter = ComputeInitialCounter(hashKey, iv);
        byte[] hash = GHashData(hashKey, aad, cipherText);
        byte[] expectedTag = Xor(EncryptBlock(key, counter), hash);
        // The tag is checked before any decryption, so unauthenticated plaintext is never
        // produced.
        if (!ConstantTimeEquals(tag, expectedTag)) {
            plain = null;
            return false;
        }
        plain = CounterTransform(key, Increment(counter), cipherText);
        return true;
    }

    private static byte[] ComputeInitialCounter(byte[] hashKey, byte[] iv) {
        // A 12-byte IV is used directly, with a 32-bit counter of 1. Encrypt always passes 16
        // bytes, so it takes the GHASH path below.
        if (iv.Length == 12) {
            byte[] counter = new byte[16];
            System.Buffer.BlockCopy(iv, 0, counter, 0, iv.Length);
            counter[15] = 1;
            return counter;
        }
        // For the 16-byte IV, the length block is 0 bits of associated data followed by 128 bits
        // of IV.
        return GHash(hashKey, iv, null, 0ul, (ulong)iv.Length * 8ul);
    }

    private static byte[] GHashData(byte[] hashKey, byte[] aad, byte[] cipherText) => GHash(hashKey, aad, cipherText, (ulong)aad.Length * 8ul, (ulong)cipherText.Length * 8ul);

    private static byte[] GHash(byte[] hashKey, byte[] first, byte[] second, ulong firstBits, ulong secondBits) {
        byte[] state = new byte[16];
        GHashUpdate(state, hashKey, first);
        if (second != null) GHashUpdate(state, hashKey, second);
        byte[] lengths = new byte[16];
        WriteUInt64BigEndian(lengths, 0, firstBits);
        WriteUInt64BigEndian(lengths, 8, secondBits);
        // The final block holds the bit lengths of both inputs. This binds the split between
        // associated data and ciphertext.
        XorInPlace(state, lengths);
        return GfMultiply(state, hashKey);
    }

    private static void GHashUpdate(byte[] state, byte[] hashKey, byte[] data) {
        for (int offset = 0; offset < data.Length; offset += 16) {
            byte[] block = new byte[16];
            // The last partial block is zero-padded, because the block starts all zero.
            int count = System.Math.Min(16, data.Length - offset);
            System.Buffer.BlockCopy(data, offset, block, 0, count);
            XorInPlace(state, block);
            System.Buffer.BlockCopy(GfMultiply(state, hashKey), 0, state, 0, state.Length);
        }
    }

    private static byte[] CounterTransform(byte[] key, byte[] initialCounter, byte[] input) {
        byte[] output = new byte[input.Length];
        // A copy is taken so the counter block passed in stays unchanged. The same routine both
        // encrypts and decrypts.
        byte[] counter = Slice(initialCounter, 0, initialCounter.Length);
        for (int offset = 0; offset < input.Length; offset += 16) {
            byte[] keyStream = EncryptBlock(key, counter);
            // A final short block uses only the first count bytes of the keystream.
            int count = System.Math.Min(16, input.Length - offset);
            for (int index = 0; index < count; index++) {
                output[offset + index] = (byte)(input[offset + index] ^ keyStream[index]);
            }
            IncrementCounter(counter);
        }
        return output;
    }

    private static byte[] EncryptBlock(byte[] key, byte[] block) {
        using (var aes = System.Security.Cryptography.Aes.Create()) {
            aes.KeySize = 256;
            aes.BlockSize = 128;
            aes.Mode = System.Security.Cryptography.CipherMode.ECB;
            aes.Padding = System.Security.Cryptography.PaddingMode.None;
            aes.Key = key;
            // Single-block ECB with no padding, so the block must be exactly 16 bytes and the key
            // 32 bytes.
            using (var encryptor = aes.CreateEncryptor()) return encryptor.TransformFinalBlock(block, 0, block.Length);
        }
    }

    private static byte[] GfMultiply(byte[] x, byte[] y) {
        byte[] result = new byte[16];
        byte[] v = Slice(y, 0, y.Length);
        // Bitwise multiplication in GCM's field. Bit 0 is the most significant bit of byte 0, and
        // a low bit shifted out is reduced by XORing 225 into the first byte.
        for (int bit = 0; bit < 128; bit++) {
            if (IsBitSet(x, bit)) XorInPlace(result, v);
            bool lowBit = (v[15] & 1) != 0;
            ShiftRight(v);
            if (lowBit) v[0] ^= 225;
        }
        return result;
    }

    /// <summary>
    /// For example, bit 9 tests mask 0x40 in data[1].
    /// </summary>
    private static bool IsBitSet(byte[] data, int bit) => (data[bit / 8] & (1 << (7 - bit % 8))) != 0;

    private static void ShiftRight(byte[] data) {
        int carry = 0;
        for (int index = 0; index < data.Length; index++) {
            int nextCarry = data[index] & 1;
            // The low bit of each byte carries into the top bit of the next byte, so the 16 bytes
            // shift as one 128-bit big-endian value.
            data[index] = (byte)((data[index] >> 1) | (carry << 7));
            carry = nextCarry;
        }
    }

    private static byte[] Increment(byte[] counter) {
        byte[] copy = Slice(counter, 0, counter.Length);
        IncrementCounter(copy);
        return copy;
    }

    private static void IncrementCounter(byte[] counter) {
        // Only the last four bytes form the counter, and they wrap modulo 2^32. For example, ..00
        // 00 00 FF becomes ..00 00 01 00, and FF FF FF FF becomes all zero, leaving bytes 0-11
        // unchanged.
        for (int index = 15; index >= 12; index--) {
            counter[index]++;
            if (counter[index] != 0) break;
        }
    }

    private static byte[] Xor(byte[] a, byte[] b) {
        byte[] copy = Slice(a, 0, a.Length);
        XorInPlace(copy, b);
        return copy;
    }

    private static void XorInPlace(byte[] target, byte[] other) {
        for (int index = 0; index < target.Length; index++) {
            target[index] ^= other[index];
        }
    }

    private static void WriteUInt64BigEndian(byte[] buffer, int offset, ulong value) {
        for (int index = 7; index >= 0; index--) {
            // The bytes are written from the end. For example, a value of 40 gives seven zero
            // bytes followed by 0x28.
            buffer[offset + index] = (byte)value;
            value >>= 8;
        }
    }

    private static byte[] Slice(byte[] source, int offset, int count) {
        byte[] result = new byte[count];
        System.Buffer.BlockCopy(source, offset, result, 0, count);
        return result;
    }

    private static byte[] RandomBytes(int count) {
        byte[] result = new byte[count];
        using (var random = System.Security.Cryptography.RandomNumberGenerator.Create()) random.GetBytes(result);
        return result;
    }

    private static bool ConstantTimeEquals(byte[] a, byte[] b) {
        if (a == null || b == null) {
            return false;
        }
        // A length mismatch makes difference non-zero. The loop then still visits every position
        // up to the longer length, with missing bytes read as zero, instead of stopping at the
        // first mismatch.
        int difference = a.Length ^ b.Length;
        int length = System.Math.Max(a.Length, b.Length);
        for (int index = 0; index < length; index++) {
            byte left = index < a.Length ? a[index] : (byte)0;
            byte right = index < b.Length ? b[index] : (byte)0;
            difference |= left ^ right;
        }
        return difference == 0;
    }
}
