/// <summary>
/// Provides three password-based string ciphers, a hash value holder and a read-only one-element
/// list. DesCipher and RijndaelCipher derive a key from the password and a fixed class salt with
/// Rfc2898DeriveBytes. They write a 4-byte IV length and the IV ahead of the ciphertext, then
/// Base64-encode the whole buffer, and their Decrypt reads that header back through ReadIv.
/// PasswordCipher writes no header: it derives both key and IV from the password, uses the password
/// length as salt and encodes text as UTF-16. HashValue pairs an integer algorithm code with digest
/// bytes, maps codes to HashAlgorithm instances and checks digest lengths. SingleItemList exposes
/// one item through the list interfaces and rejects every change.
/// </summary>
internal static class DesCipher
{
    /// <summary>
    /// Shared by every Encrypt and Decrypt call in this class; changing it changes the derived key,
    /// so text encrypted before the change can no longer be decrypted.
    /// </summary>
    private static readonly byte[] Salt = global::System.Text.Encoding.ASCII.GetBytes("DES_SALT_PLACEHOLDER");
    /// <summary>
    /// Returns an empty string rather than throwing when either argument is null or empty, so
    /// callers can't tell an empty result from rejected input.
    /// </summary>
    public static string Encrypt(string plainText, string password)
    {
        if (string.IsNullOrEmpty(plainText) || string.IsNullOrEmpty(password)) return string.Empty;
        string result = null;
        // The derived bytes depend only on the password and Salt, which is what lets Decrypt
        // rebuild the identical key from the same password.
        global::System.Security.Cryptography.Rfc2898DeriveBytes keyBytes = new global::System.Security.Cryptography.Rfc2898DeriveBytes(password, Salt);
        try
        {
            global::System.Security.Cryptography.DESCryptoServiceProvider des = new global::System.Security.Cryptography.DESCryptoServiceProvider();
            try
            {
                // KeySize is in bits and shifting right by 3 divides by 8, so DES's 64-bit key
                // takes the first 8 derived bytes.
                des.Key = keyBytes.GetBytes(des.KeySize >> 3);
                // The IV comes from the provider rather than the password, so it must travel with
                // the ciphertext; the header written below carries it.
                global::System.Security.Cryptography.ICryptoTransform encryptor = des.CreateEncryptor(des.Key, des.IV);
                try
                {
                    global::System.IO.MemoryStream output = new global::System.IO.MemoryStream();
                    try
                    {
                        // Header layout is a 4-byte length in BitConverter's machine byte order
                        // followed by the IV; with DES's 8-byte IV the output starts with 12
                        // header bytes. ReadIv parses exactly this layout, so the two must change
                        // together.
                        output.Write(global::System.BitConverter.GetBytes(des.IV.Length), 0, 4);
                        output.Write(des.IV, 0, des.IV.Length);
                        global::System.Security.Cryptography.CryptoStream cryptoStream = new global::System.Security.Cryptography.CryptoStream(output, encryptor, global::System.Security.Cryptography.CryptoStreamMode.Write);
                        byte[] data = global::System.Text.Encoding.UTF8.GetBytes(plainText);
                        cryptoStream.Write(data, 0, data.Length);
                        // Writes the padded final block; without it the last block would be
                        // missing from the output and decryption would fail on padding.
                        cryptoStream.FlushFinalBlock();
                        // The Base64 text covers header and ciphertext together, in that order.
                        result = global::System.Convert.ToBase64String(output.ToArray());
                    }
                    finally
                    {
                        if (output != null) output.Dispose();
                    }
                }
                finally
                {
                    if (encryptor != null) encryptor.Dispose();
                }
            }
            finally
            {
                if (des != null) des.Dispose();
            }
        }
        finally
        {
            if (keyBytes != null) keyBytes.Dispose();
        }
        return result;
    }

    public static string Decrypt(string cipherText, string password)
    {
        // Same empty-string result as Encrypt for null or empty arguments.
        if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password)) return string.Empty;
        string result = null;
        global::System.Security.Cryptography.Rfc2898DeriveBytes keyBytes = new global::System.Security.Cryptography.Rfc2898DeriveBytes(password, Salt);
        try
        {
            // Invalid Base64 throws FormatException from here, and nothing in this method catches
            // it.
            global::System.IO.MemoryStream input = new global::System.IO.MemoryStream(global::System.Convert.FromBase64String(cipherText));
            try
            {
                global::System.Security.Cryptography.DESCryptoServiceProvider des = new global::System.Security.Cryptography.DESCryptoServiceProvider();
                try
                {
                    // A fresh derivation over the same password and Salt yields the same first 8
                    // bytes Encrypt used as its key.
                    des.Key = keyBytes.GetBytes(des.KeySize >> 3);
                    // ReadIv consumes the header, leaving the stream positioned on the first
                    // ciphertext byte for the CryptoStream below.
                    des.IV = ReadIv(input);
                    global::System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor(des.Key, des.IV);
                    try
                    {
                        // StreamReader decodes UTF-8 by default, matching Encrypt's encoding; a
                        // wrong password usually shows up as a CryptographicException from padding
                        // removal, which propagates to the caller.
                        result = new global::System.IO.StreamReader(new global::System.Security.Cryptography.CryptoStream(input, decryptor, global::System.Security.Cryptography.CryptoStreamMode.Read)).ReadToEnd();
                    }
                    finally
                    {
                        if (decryptor != null) decryptor.Dispose();
                    }
                }
                finally
                {
                    if (des != null) des.Dispose();
                }
            }
            finally
            {
                if (input != null) input.Dispose();
            }
        }
        finally
        {
            if (keyBytes != null) keyBytes.Dispose();
        }
        return result;
    }

    /// <summary>
    /// Reads the 4-byte length, then that many IV bytes, throwing SystemException when the stream
    /// ends early; a single Read per field is enough because the input is an in-memory stream
    /// holding the whole payload.
    /// </summary>
    private static byte[] ReadIv(global::System.IO.Stream stream)
    {
        byte[] lengthBytes = new byte[4];
        if (stream.Read(lengthBytes, 0, lengthBytes.Length) != lengthBytes.Length) throw new global::System.SystemException("Failed to read IV length");
        // The length is taken from the data, so on a little-endian machine the bytes 08 00 00 00
        // produce an 8-byte IV; a negative value makes the array allocation throw.
        byte[] iv = new byte[global::System.BitConverter.ToInt32(lengthBytes, 0)];
        if (stream.Read(iv, 0, iv.Length) != iv.Length) throw new global::System.SystemException("Failed to read IV data");
        return iv;
    }
}

/// <summary>
/// Uses the same IV-header format and flow as DesCipher, but with RijndaelManaged and its own salt.
/// Null or empty arguments raise ArgumentNullException instead of returning an empty string.
/// </summary>
internal static class RijndaelCipher
{
    /// <summary>
    /// A separate salt means the same password derives different key bytes here than in DesCipher.
    /// </summary>
    private static readonly byte[] Salt = global::System.Text.Encoding.ASCII.GetBytes("AES_SALT_PLACEHOLDER");
    public static string Encrypt(string plainText, string password)
    {
        if (string.IsNullOrEmpty(plainText)) throw new global::System.ArgumentNullException("plainText");
        if (string.IsNullOrEmpty(password)) throw new global::System.ArgumentNullException("password");
        string result = null;
        global::System.Security.Cryptography.Rfc2898DeriveBytes keyBytes = new global::System.Security.Cryptography.Rfc2898DeriveBytes(password, Salt);
        try
        {
            global::System.Security.Cryptography.RijndaelManaged rijndael = new global::System.Security.Cryptography.RijndaelManaged();
            try
            {
                // RijndaelManaged defaults to a 256-bit key, so 32 derived bytes are taken. Its
                // 16-byte IV makes the header 20 bytes long.
                rijndael.Key = keyBytes.GetBytes(rijndael.KeySize >> 3);
                global::System.Security.Cryptography.ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
                try
                {
                    global::System.IO.MemoryStream output = new global::System.IO.MemoryStream();
                    try
                    {
                        // Same length-then-IV header as DesCipher, read back by this class's
                        // ReadIv.
                        output.Write(global::System.BitConverter.GetBytes(rijndael.IV.Length), 0, 4);
                        output.Write(rijndael.IV, 0, rijndael.IV.Length);
                        global::System.Security.Cryptography.CryptoStream cryptoStream = new global::System.Security.Cryptography.CryptoStream(output, encryptor, global::System.Security.Cryptography.CryptoStreamMode.Write);
                        byte[] data = global::System.Text.Encoding.UTF8.GetBytes(plainText);
                        cryptoStream.Write(data, 0, data.Length);
                        // Flushes the padded last block before the buffer is read out.
                        cryptoStream.FlushFinalBlock();
                        result = global::System.Convert.ToBase64String(output.ToArray());
                    }
                    finally
                    {
                        if (output != null) output.Dispose();
                    }
                }
                finally
                {
                    if (encryptor != null) encryptor.Dispose();
                }
            }
            finally
            {
                if (rijndael != null) rijndael.Dispose();
            }
        }
        finally
        {
            if (keyBytes != null) keyBytes.Dispose();
        }
        return result;
    }

    public static string Decrypt(string cipherText, string password)
    {
        if (string.IsNullOrEmpty(cipherText)) throw new global::System.ArgumentNullException("chiperText");
        if (string.IsNullOrEmpty(password)) throw new global::System.ArgumentNullException("password");
        string result = null;
        global::System.Security.Cryptography.Rfc2898DeriveBytes keyBytes = new global::System.Security.Cryptography.Rfc2898DeriveBytes(password, Salt);
        try
        {
            global::System.IO.MemoryStream input = new global::System.IO.MemoryStream(global::System.Convert.FromBase64String(cipherText));
            try
            {
                global::System.Security.Cryptography.RijndaelManaged rijndael = new global::System.Security.Cryptography.RijndaelManaged();
                try
                {
                    // Re-derives the same 32-byte key Encrypt used from the password and this
                    // class's Salt.
                    rijndael.Key = keyBytes.GetBytes(rijndael.KeySize >> 3);
                    // Positions the input past the 20-byte header before decryption starts.
                    rijndael.IV = ReadIv(input);
                    global::System.Security.Cryptography.ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);
                    try
                    {
                        // Wrong passwords or altered data typically raise CryptographicException
                        // here, and it is not caught.
                        result = new global::System.IO.StreamReader(new global::System.Security.Cryptography.CryptoStream(input, decryptor, global::System.Security.Cryptography.CryptoStreamMode.Read)).ReadToEnd();
                    }
                    finally
                    {
                        if (decryptor != null) decryptor.Dispose();
                    }
                }
                finally
                {
                    if (rijndael != null) rijndael.Dispose();
                }
            }
            finally
            {
                if (input != null) input.Dispose();
            }
        }
        finally
        {
            if (keyBytes != null) keyBytes.Dispose();
        }
        return result;
    }

    /// <summary>
    /// Duplicate of DesCipher.ReadIv and must keep the same header layout as this class's Encrypt.
    /// </summary>
    private static byte[] ReadIv(global::System.IO.Stream stream)
    {
        byte[] lengthBytes = new byte[4];
        if (stream.Read(lengthBytes, 0, lengthBytes.Length) != lengthBytes.Length) throw new global::System.SystemException("Failed to read IV length");
        byte[] iv = new byte[global::System.BitConverter.ToInt32(lengthBytes, 0)];
        if (stream.Read(iv, 0, iv.Length) != iv.Length) throw new global::System.SystemException("Failed to read IV data");
        return iv;
    }
}

/// <summary>
/// Stores no IV with the output: key and IV are both derived from the password, so the same
/// plaintext and password always produce the same ciphertext. Empty input gives null, and
/// decryption failures give null.
/// </summary>
internal static class PasswordCipher
{
    public static string Encrypt(string plainText, string password)
    {
        // Returns null, not an empty string, for null or empty arguments.
        if (string.IsNullOrEmpty(plainText) || string.IsNullOrEmpty(password)) return null;
        global::System.Security.Cryptography.RijndaelManaged rijndael = new global::System.Security.Cryptography.RijndaelManaged();
        try
        {
            // Encoding.Unicode is UTF-16, so each character takes at least two bytes, and Decrypt
            // must decode with the same encoding.
            byte[] data = global::System.Text.Encoding.Unicode.GetBytes(plainText);
            // The salt is the password length written in decimal ASCII, so "secret" gives the
            // one-character string "6".
            byte[] salt = global::System.Text.Encoding.ASCII.GetBytes(password.Length.ToString());
            global::System.Security.Cryptography.PasswordDeriveBytes keyBytes = new global::System.Security.Cryptography.PasswordDeriveBytes(password, salt);
            try
            {
                // Both values come from one derived byte sequence: the first 32 bytes become the
                // key and the next 16 the IV. C# evaluates arguments left to right, and Decrypt
                // must request them in this same order.
                global::System.Security.Cryptography.ICryptoTransform encryptor = rijndael.CreateEncryptor(keyBytes.GetBytes(32), keyBytes.GetBytes(16));
                try
                {
                    global::System.IO.MemoryStream output = new global::System.IO.MemoryStream();
                    try
                    {
                        global::System.Security.Cryptography.CryptoStream cryptoStream = new global::System.Security.Cryptography.CryptoStream(output, encryptor, global::System.Security.Cryptography.CryptoStreamMode.Write);
                        cryptoStream.Write(data, 0, data.Length);
                        cryptoStream.FlushFinalBlock();
                        // The return happens inside the try blocks; every finally below still runs
                        // before the value reaches the caller.
                        return global::System.Convert.ToBase64String(output.ToArray());
                    }
                    finally
                    {
                        if (output != null) output.Dispose();
                    }
                }
                finally
                {
                    if (encryptor != null) encryptor.Dispose();
                }
            }
            finally
            {
                if (keyBytes != null) keyBytes.Dispose();
            }
        }
        finally
        {
            if (rijndael != null) rijndael.Dispose();
        }
    }

    public static string Decrypt(string cipherText, string password)
    {
        string result = null;
        // CryptographicException from anywhere inside, for example a failed padding check after a
        // wrong password, is caught below and ends in a null return; other exceptions such as
        // FormatException propagate.
        try
        {
            // Null or empty arguments return the still-null result.
            if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password)) return result;
            global::System.Security.Cryptography.RijndaelManaged rijndael = new global::System.Security.Cryptography.RijndaelManaged();
            try
            {
                // Invalid Base64 throws FormatException, which the catch below does not handle.
                byte[] data = global::System.Convert.FromBase64String(cipherText);
                byte[] salt = global::System.Text.Encoding.ASCII.GetBytes(password.Length.ToString());
                global::System.Security.Cryptography.PasswordDeriveBytes keyBytes = new global::System.Security.Cryptography.PasswordDeriveBytes(password, salt);
                try
                {
                    // Rebuilds key then IV in the same order Encrypt requested them, giving
                    // identical bytes for the same password.
                    global::System.Security.Cryptography.ICryptoTransform decryptor = rijndael.CreateDecryptor(keyBytes.GetBytes(32), keyBytes.GetBytes(16));
                    try
                    {
                        global::System.IO.MemoryStream input = new global::System.IO.MemoryStream(data);
                        try
                        {
                            global::System.Security.Cryptography.CryptoStream cryptoStream = new global::System.Security.Cryptography.CryptoStream(input, decryptor, global::System.Security.Cryptography.CryptoStreamMode.Read);
                            // Sized to the ciphertext, which is never shorter than the plaintext
                            // because padding only adds bytes.
                            byte[] buffer = new byte[data.Length];
                            // The loop reads until CryptoStream returns 0, moving the offset
                            // forward. For example, 20 plaintext bytes padded to 32 ciphertext
                            // bytes end with read at 20.
                            int read = 0, chunk;
                            while ((chunk = cryptoStream.Read(buffer, read, buffer.Length - read)) > 0) read += chunk;
                            // When nothing decrypts, result stays null rather than becoming an
                            // empty string.
                            if (read > 0)
                            {
                                // Decodes only the bytes actually read, ignoring the unused tail
                                // of the buffer.
                                result = global::System.Text.Encoding.Unicode.GetString(buffer, 0, read);
                            }
                        }
                        finally
                        {
                            if (input != null) input.Dispose();
                        }
                    }
                    finally
                    {
                        if (decryptor != null) decryptor.Dispose();
                    }
                }
                finally
                {
                    if (keyBytes != null) keyBytes.Dispose();
                }
            }
            finally
            {
                if (rijndael != null) rijndael.Dispose();
            }
        }
        catch (global::System.Security.Cryptography.CryptographicException)
        {
        }
        // Null here means empty input, a swallowed cryptographic failure or no decrypted bytes.
        return result;
    }
}

/// <summary>
/// Holds digest bytes tagged with an integer algorithm code. CreateAlgorithm and HasValidLength
/// both interpret those codes, so a new code must be added to both.
/// </summary>
internal sealed class HashValue
{
    /// <summary>
    /// -1 marks no algorithm; the default constructor and Empty leave it unset, and HasValidLength
    /// returns false for it.
    /// </summary>
    public int Algorithm = -1;
    public byte[] Bytes = new byte[0];
    public string HexString { get { return HexCodec.ToHexString(Bytes); } }

    public string Base64String { get { return System.Convert.ToBase64String(Bytes); } }

    /// <summary>
    /// Builds a new instance on every access, so a caller that mutates the result cannot affect
    /// other callers.
    /// </summary>
    public static HashValue Empty { get { return new HashValue(); } }

    public bool IsEmpty()
    {
        return EnumerableExtensions.IsNullOrEmpty(Bytes);
    }

    public static bool IsNullOrEmpty(HashValue value)
    {
        return value == null || value.IsEmpty();
    }

    public HashValue()
    {
    }

    public HashValue(int algorithm, byte[] bytes)
    {
        Algorithm = algorithm;
        // Replaces null with an empty array so HexString, Base64String and HasSameBytes can read
        // Bytes without a null check.
        Bytes = bytes != null ? bytes : new byte[0];
    }

    public static HashValue FromHex(int algorithm, string hex)
    {
        // Bytes takes whatever HexCodec.FromHexString returns for the given text.
        return new HashValue { Algorithm = algorithm, Bytes = HexCodec.FromHexString(hex) };
    }

    public static HashValue FromBase64(int algorithm, string base64)
    {
        return new HashValue { Algorithm = algorithm, Bytes = global::System.Convert.FromBase64String(base64) };
    }

    public static HashValue FromText(int algorithm, string text)
    {
        // Null or empty text gives Empty with algorithm -1, not a digest of zero bytes; other text
        // is hashed as UTF-8.
        return !string.IsNullOrEmpty(text) ? Compute(algorithm, TextEncoding.GetBytes(text)) : Empty;
    }

    public static HashValue Compute(int algorithm, byte[] data)
    {
        // Empty input is treated the same way as in FromText. Otherwise a new HashAlgorithm is
        // created for each call and its digest becomes Bytes.
        if (data == null || data.Length == 0) return Empty; else return new HashValue { Algorithm = algorithm, Bytes = CreateAlgorithm(algorithm).ComputeHash(data) };
    }

    public static HashValue NewRandom(int algorithm)
    {
        // Hashes the 16 bytes of a new GUID, so the result has the digest length of the chosen
        // algorithm rather than 16 bytes.
        return Compute(algorithm, global::System.Guid.NewGuid().ToByteArray());
    }

    /// <summary>
    /// Recognises codes 0 to 4 and 99; code 3 is SHA-1 and code 4 is SHA-256. Any other code throws
    /// ArgumentOutOfRangeException naming the parameter "type".
    /// </summary>
    public static global::System.Security.Cryptography.HashAlgorithm CreateAlgorithm(int algorithm)
    {
        switch (algorithm)
        {
            case 0: return new Crc32Engine();
            case 1: return new IdentifiedRecord();
            case 2: return new CustomHashC();
            case 3: return new global::System.Security.Cryptography.SHA1CryptoServiceProvider();
            case 4: return new global::System.Security.Cryptography.SHA256CryptoServiceProvider();
            case 99: return new CustomHashD();
            default: throw new System.ArgumentOutOfRangeException("type", algorithm, null);
        }
    }

    /// <summary>
    /// Passes the expected hex digit count, two per byte, to HexCodec.HasHexLength: 8 digits for 4
    /// bytes, 16 for 8, 40 for SHA-1's 20, 64 for SHA-256's 32 and 32 for 16. Unknown codes,
    /// including -1, give false.
    /// </summary>
    public bool HasValidLength
    {
        get
        {
            switch (Algorithm)
            {
                case 0:
                case 1:
                    return HexCodec.HasHexLength(HexString, 8);
                case 2:
                    return HexCodec.HasHexLength(HexString, 16);
                case 3:
                    return HexCodec.HasHexLength(HexString, 40);
                case 4:
                    return HexCodec.HasHexLength(HexString, 64);
                case 99:
                    return HexCodec.HasHexLength(HexString, 32);
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Compares the digest bytes one by one and ignores Algorithm, stopping at the first mismatch.
    /// Two empty values compare equal.
    /// </summary>
    public bool HasSameBytes(HashValue other)
    {
        if (other == null || Bytes.Length != other.Bytes.Length) return false;
        for (int index = 0; index < Bytes.Length; index++)
        {
            if (Bytes[index] != other.Bytes[index]) return false;
        }
        return true;
    }

    /// <summary>
    /// Used by FromText, so the same text always hashes to the same input bytes.
    /// </summary>
    private static global::System.Text.Encoding TextEncoding = global::System.Text.Encoding.UTF8;
}

/// <summary>
/// Read-only list that always holds exactly one item. Every member is implemented explicitly, so it
/// is reachable only through an interface reference, and each mutating member throws
/// NotSupportedException.
/// </summary>
internal sealed class SingleItemList<T0> : global::System.Collections.IEnumerable, global::System.Collections.ICollection, global::System.Collections.IList, global::System.Collections.Generic.IEnumerable<T0>, global::System.Collections.Generic.IReadOnlyCollection<T0>, global::System.Collections.Generic.IReadOnlyList<T0>, global::System.Collections.Generic.ICollection<T0>, global::System.Collections.Generic.IList<T0>
{
    private readonly T0 item;
    public SingleItemList(T0 value)
    {
        item = value;
    }

    private sealed class SingleItemEnumerator : global::System.IDisposable, global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<T0>
    {
        private readonly T0 current;
        /// <summary>
        /// Records whether MoveNext has already yielded the item.
        /// </summary>
        private bool moved;
        public SingleItemEnumerator(T0 value)
        {
            current = value;
        }

        object global::System.Collections.IEnumerator.Current
        {
            get { return current; }
        }

        T0 global::System.Collections.Generic.IEnumerator<T0>.Current
        {
            get { return current; }
        }

        bool global::System.Collections.IEnumerator.MoveNext()
        {
            // On the first call, !moved is true and the assignment sets moved and yields true.
            // Later calls short-circuit on !moved and return false. Current returns the item
            // whatever the position.
            return !moved && (moved = true);
        }

        void global::System.Collections.IEnumerator.Reset()
        {
            // Clearing the flag lets the same enumerator yield the item again.
            moved = false;
        }

        void global::System.IDisposable.Dispose()
        {
        }
    }

    global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
    {
        // A new enumerator per call keeps separate enumerations from sharing the moved flag.
        return new SingleItemEnumerator(item);
    }

    int global::System.Collections.ICollection.Count
    {
        get { return 1; }
    }

    bool global::System.Collections.ICollection.IsSynchronized
    {
        get { return false; }
    }

    object global::System.Collections.ICollection.SyncRoot
    {
        get { return this; }
    }

    void global::System.Collections.ICollection.CopyTo(global::System.Array array, int index)
    {
        // Writes the single item at index; Array.SetValue throws when the index is out of range or
        // the element type is incompatible.
        array.SetValue(item, index);
    }

    object global::System.Collections.IList.this[int index]
    {
        // Only index 0 is valid; any other index throws IndexOutOfRangeException rather than
        // ArgumentOutOfRangeException.
        get { return index == 0 ? item : throw new System.IndexOutOfRangeException(); }
        set { throw new System.NotSupportedException(); }
    }

    bool global::System.Collections.IList.IsFixedSize
    {
        get { return true; }
    }

    bool global::System.Collections.IList.IsReadOnly
    {
        get { return true; }
    }

    int global::System.Collections.IList.Add(object value)
    {
        throw new System.NotSupportedException();
    }

    void global::System.Collections.IList.Clear()
    {
        throw new System.NotSupportedException();
    }

    bool global::System.Collections.IList.Contains(object value)
    {
        // The cast throws InvalidCastException for a value that is not a T0, and throws
        // NullReferenceException for null when T0 is a value type.
        return global::System.Collections.Generic.EqualityComparer<T0>.Default.Equals(item, (T0)value);
    }

    int global::System.Collections.IList.IndexOf(object value)
    {
        // Returns 0 when the item matches and -1 otherwise, using the same cast rules as Contains.
        return global::System.Collections.Generic.EqualityComparer<T0>.Default.Equals(item, (T0)value) ? 0 : -1;
    }

    void global::System.Collections.IList.Insert(int index, object value)
    {
        throw new System.NotSupportedException();
    }

    void global::System.Collections.IList.Remove(object value)
    {
        throw new System.NotSupportedException();
    }

    void global::System.Collections.IList.RemoveAt(int index)
    {
        throw new System.NotSupportedException();
    }

    global::System.Collections.Generic.IEnumerator<T0> global::System.Collections.Generic.IEnumerable<T0>.GetEnumerator()
    {
        return new SingleItemEnumerator(item);
    }

    int global::System.Collections.Generic.IReadOnlyCollection<T0>.Count
    {
        get { return 1; }
    }

    T0 global::System.Collections.Generic.IReadOnlyList<T0>.this[int index]
    {
        get { return index == 0 ? item : throw new System.IndexOutOfRangeException(); }
    }

    int global::System.Collections.Generic.ICollection<T0>.Count
    {
        get { return 1; }
    }

    bool global::System.Collections.Generic.ICollection<T0>.IsReadOnly
    {
        get { return true; }
    }

    void global::System.Collections.Generic.ICollection<T0>.Add(T0 value)
    {
        throw new System.NotSupportedException();
    }

    void global::System.Collections.Generic.ICollection<T0>.Clear()
    {
        throw new System.NotSupportedException();
    }

    bool global::System.Collections.Generic.ICollection<T0>.Contains(T0 value)
    {
        return global::System.Collections.Generic.EqualityComparer<T0>.Default.Equals(item, value);
    }

    void global::System.Collections.Generic.ICollection<T0>.CopyTo(T0[] array, int index)
    {
        // An index outside the array throws IndexOutOfRangeException from the array access.
        array[index] = item;
    }

    bool global::System.Collections.Generic.ICollection<T0>.Remove(T0 value)
    {
        throw new System.NotSupportedException();
    }

    T0 global::System.Collections.Generic.IList<T0>.this[int index]
    {
        get { return index == 0 ? item : throw new System.IndexOutOfRangeException(); }
        set { throw new System.NotSupportedException(); }
    }

    int global::System.Collections.Generic.IList<T0>.IndexOf(T0 value)
    {
        // Uses the default equality comparer for T0, so null matches a null item.
        return global::System.Collections.Generic.EqualityComparer<T0>.Default.Equals(item, value) ? 0 : -1;
    }

    void global::System.Collections.Generic.IList<T0>.Insert(int index, T0 value)
    {
        throw new System.NotSupportedException();
    }

    void global::System.Collections.Generic.IList<T0>.RemoveAt(int index)
    {
        throw new System.NotSupportedException();
    }
}
