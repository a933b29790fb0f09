/// <summary>
/// Holds four unrelated helpers. ISettings reads a sectioned key/value text file once, at
/// construction, into nested dictionaries; the markers it uses are decoded in its static
/// constructor, and its lookups return null when nothing matches. WindowsJunctions creates, removes
/// and reads directory junctions: it opens the directory through CreateFile and sends control codes
/// through DeviceIoControl, marshalling a fixed-size ReparseDataBuffer to and from unmanaged
/// memory. StringUtil offers suffix and path helpers, a byte-wise URL encoder and the choice of
/// path-style addressing. BucketEntry splits a bucket/folder string into two parts and compares
/// entries on both.
/// </summary>
public class ISettings
{

    private static readonly string SectionStart;

    private static readonly string SectionEnd;

    private static readonly string KeyValueSeparator;

    private static readonly string CommentPrefix;

    private static readonly string AltCommentPrefix;

    /// <summary>
    /// Maps section name to a key/value dictionary for that section; both levels use the default,
    /// case-sensitive string comparer.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> Sections;

    public string[] SectionNames
    {
        get
        {
            // Builds a new array on every call, in the dictionary's enumeration order.
            return System.Linq.Enumerable.ToArray<string>(Sections.Keys);
        }
    }

    public ISettings(string path)
    {
        // A missing file only logs a warning and leaves the settings empty, so construction does
        // not fail on that case.
        this.Sections = Load(path);
    }

    public string GetValue(string section, string key)
    {
        // Gives null for an unknown section or key rather than throwing, so callers must check for
        // null.
        if (!this.HasValue(section, key))
        {
            return null;
        }
        return this.Sections[section][key];
    }

    private bool HasValue(string section, string key)
    {
        return this.Sections.ContainsKey(section) && this.Sections[section].ContainsKey(key);
    }

    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> Load(string path)
    {
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> result = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
        if (!LongPathFile.FileExists(path))
        {
            LogWriter.LogWarning("Couldn't find settings file: " + path);
            return result;
        }
        string section = null;
        string[] lines = System.IO.File.ReadAllLines(path);
        // Each line is trimmed first. Blank and comment lines are skipped, a header switches the
        // current section, and any other line is read as key and value for that section.
        for (int index = 0; index < lines.Length; index++)
        {
            string line = lines[index].Trim();
            if (line.Length == 0 || IsCommentLine(line))
            {
                continue;
            }
            if (IsSectionHeader(line))
            {
                section = GetSectionName(line);
                // A repeated header still becomes the current section, so its keys merge into the
                // dictionary created for the first header, subject to the duplicate-key rule
                // below.
                if (result.ContainsKey(section))
                {
                    LogWriter.LogWarning("Duplicate profile detected: " + section + ". Please make updates manually.");
                }
                else
                {
                    result.Add(section, new System.Collections.Generic.Dictionary<string, string>());
                }
            }
            else if (result.Keys.Count > 0)
            {
                // Key lines that come before any header never reach here, because the guard needs
                // at least one section; past that point section is never null. Only parts[0] and
                // parts[1] are used.
                string[] parts = StringExtensions.SplitByString(line, KeyValueSeparator);
                // A line without the separator is silently dropped.
                if (parts.Length <= 1)
                {
                    continue;
                }
                string key = parts[0].Trim();
                string value = parts[1].Trim();
                // The first value seen for a key wins; later ones are only logged.
                if (result[section].ContainsKey(key))
                {
                    LogWriter.LogWarning("Skipping duplicate profile element: " + section + " " + key + ". Please make updates manually.");
                }
                else
                {
                    result[section].Add(key, value);
                }
            }
        }
        return result;
    }

    private static bool IsCommentLine(string line)
    {
        return line.StartsWith(CommentPrefix) || line.StartsWith(AltCommentPrefix);
    }

    private static bool IsSectionHeader(string line)
    {
        // A header must both start and end with the markers; a line with only one of them is read
        // as a key line.
        return line.StartsWith(SectionStart) && line.EndsWith(SectionEnd);
    }

    private static string GetSectionName(string line)
    {
        // TrimStart and TrimEnd remove every repeated leading and trailing marker character, not
        // just one, before the whitespace trim.
        return line.TrimStart(new char[]
        {
                SectionStart[0]
        }).TrimEnd(new char[]
        {
                SectionEnd[0]
        }).Trim();
    }

    /// <summary>
    /// Runs once before the first use of the class, so the markers are set before any Load call.
    /// </summary>
    static ISettings()
    {
        SectionStart = ResourceLoader.DecodeString2(74825);
        SectionEnd = ResourceLoader.DecodeString2(74805);
        KeyValueSeparator = ResourceLoader.DecodeString2(74807);
        CommentPrefix = ResourceLoader.DecodeString2(74803);
        AltCommentPrefix = ResourceLoader.DecodeString2(75000);
    }
}
public static class WindowsJunctions
{
    /// <summary>
    /// SetLastError is set so Marshal.GetLastWin32Error and ThrowLastWin32Error read the error from
    /// this call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
    private static extern bool DeviceIoControl(System.IntPtr device, uint ioControlCode, System.IntPtr inBuffer, int inBufferSize, System.IntPtr outBuffer, int outBufferSize, out int bytesReturned, System.IntPtr overlapped);

    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CreateFile", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
    private static extern System.IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, System.IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, System.IntPtr templateFile);

    /// <summary>
    /// The target is made absolute and must already exist. An existing junctionPoint is reused only
    /// when overwrite is true; otherwise an empty directory is created first, because the reparse
    /// data is written through a handle to an existing directory.
    /// </summary>
    public static void CreateJunction(string junctionPoint, string targetDir, bool overwrite)
    {
        targetDir = System.IO.Path.GetFullPath(targetDir);
        if (!System.IO.Directory.Exists(targetDir))
        {
            throw new System.IO.IOException("Failed to create reparse point: path is invalid.");
        }
        if (System.IO.Directory.Exists(junctionPoint))
        {
            if (!overwrite)
            {
                throw new System.IO.IOException("Failed to create reparse point: the path refers to a non-empty directory.");
            }
        }
        else
        {
            System.IO.Directory.CreateDirectory(junctionPoint);
        }
        using (Microsoft.Win32.SafeHandles.SafeFileHandle handle = OpenReparsePoint(junctionPoint, 1073741824u))
        {
            // The substitute name is a decoded prefix followed by the absolute target, encoded as
            // UTF-16 by Encoding.Unicode.
            byte[] targetBytes = System.Text.Encoding.Unicode.GetBytes(ResourceLoader.DecodeString2(74548) + System.IO.Path.GetFullPath(targetDir));

            ReparseDataBuffer buffer = default(ReparseDataBuffer);
            // InternalGetTarget and DeleteJunction check for this same tag, so the three values
            // must stay equal.
            buffer.ReparseTag = 2684354563u;
            // Counts the bytes after the 8-byte header: the four ushort name fields (8), the name,
            // and two 2-byte terminators. A 40-byte name gives 52.
            buffer.ReparseDataLength = (ushort)(targetBytes.Length + 12);
            buffer.SubstituteNameOffset = 0;
            buffer.SubstituteNameLength = (ushort)targetBytes.Length;
            // The print name starts after a 2-byte gap following the substitute name and has
            // length 0. PathBuffer is a fresh zero-filled array, so the gap and the terminator are
            // zero bytes.
            buffer.PrintNameOffset = (ushort)(targetBytes.Length + 2);
            buffer.PrintNameLength = 0;
            // Sized to the SizeConst of the marshalled field. A name longer than this makes
            // Array.Copy throw.
            buffer.PathBuffer = new byte[16368];
            System.Array.Copy(targetBytes, buffer.PathBuffer, targetBytes.Length);

            System.IntPtr inBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf<ReparseDataBuffer>(buffer));
            try
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr<ReparseDataBuffer>(buffer, inBuffer, false);
                int bytesReturned;
                // Sends only the 8 header bytes plus ReparseDataLength of the marshalled block: a
                // 40-byte name gives 60. The unmanaged block is freed in finally, even when this
                // throws.
                if (!DeviceIoControl(handle.DangerousGetHandle(), 589988u, inBuffer, targetBytes.Length + 20, System.IntPtr.Zero, 0, out bytesReturned, System.IntPtr.Zero))
                {
                    ThrowLastWin32Error("Failed to create reparse point.");
                }
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(inBuffer);
            }
        }
    }

    public static void DeleteJunction(string junctionPoint)
    {
        // A missing path is a no-op, but a file at that path throws.
        if (!System.IO.Directory.Exists(junctionPoint))
        {
            if (System.IO.File.Exists(junctionPoint))
            {
                throw new System.IO.IOException("Failed to delete reparse point: path is invalid.");
            }
            return;
        }
        using (Microsoft.Win32.SafeHandles.SafeFileHandle handle = OpenReparsePoint(junctionPoint, 1073741824u))
        {
            ReparseDataBuffer buffer = default(ReparseDataBuffer);
            // Data length 0 and an input size of 8 send only the tag header, which this control
            // code needs in order to remove the reparse data.
            buffer.ReparseTag = 2684354563u;
            buffer.ReparseDataLength = 0;
            buffer.PathBuffer = new byte[16368];

            System.IntPtr inBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf<ReparseDataBuffer>(buffer));
            try
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr<ReparseDataBuffer>(buffer, inBuffer, false);
                int bytesReturned;
                if (!DeviceIoControl(handle.DangerousGetHandle(), 589996u, inBuffer, 8, System.IntPtr.Zero, 0, out bytesReturned, System.IntPtr.Zero))
                {
                    ThrowLastWin32Error("Failed to delete reparse point.");
                }
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(inBuffer);
            }
            try
            {
                // Runs only after the reparse data has been removed. Directory.Delete without
                // recursion then removes the directory itself, and its IOException is wrapped with
                // the same message.
                System.IO.Directory.Delete(junctionPoint);
            }
            catch (System.IO.IOException ex)
            {
                throw new System.IO.IOException("Failed to delete reparse point.", ex);
            }
        }
    }

    public static bool IsJunction(string path)
    {
        // A missing path gives false. An existing directory is opened for reading, and any failure
        // other than a missing tag throws.
        if (!System.IO.Directory.Exists(path))
        {
            return false;
        }
        using (Microsoft.Win32.SafeHandles.SafeFileHandle handle = OpenReparsePoint(path, 2147483648u))
        {
            return InternalGetTarget(handle) != null;
        }
    }

    public static string GetJunctionTarget(string junctionPoint)
    {
        // Unlike IsJunction, this has no existence check, so a missing path fails in
        // OpenReparsePoint with an IOException.
        using (Microsoft.Win32.SafeHandles.SafeFileHandle handle = OpenReparsePoint(junctionPoint, 2147483648u))
        {
            string target = InternalGetTarget(handle);
            if (target == null)
            {
                throw new System.IO.IOException("Path is not a reparse point.");
            }
            return target;
        }
    }

    private static string InternalGetTarget(Microsoft.Win32.SafeHandles.SafeFileHandle handle)
    {
        // The output buffer is the full marshalled struct size, 16 header bytes plus 16368, so any
        // name that fits the struct can be read back.
        int outBufferSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReparseDataBuffer));
        System.IntPtr outBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(outBufferSize);
        try
        {
            int bytesReturned;
            if (!DeviceIoControl(handle.DangerousGetHandle(), 589992u, System.IntPtr.Zero, 0, outBuffer, outBufferSize, out bytesReturned, System.IntPtr.Zero))
            {
                // Error 4390 is treated as "no junction here" and gives null instead of an
                // exception; every other failure throws.
                if (System.Runtime.InteropServices.Marshal.GetLastWin32Error() == 4390)
                {
                    return null;
                }
                ThrowLastWin32Error("Failed to get reparse point information.");
            }
            ReparseDataBuffer buffer = (ReparseDataBuffer)System.Runtime.InteropServices.Marshal.PtrToStructure(outBuffer, typeof(ReparseDataBuffer));
            // Reparse data with any other tag also gives null, so callers only ever see targets of
            // this one kind.
            if (buffer.ReparseTag != 2684354563u)
            {
                return null;
            }
            // SubstituteNameOffset is relative to the start of PathBuffer. Stripping the decoded
            // prefix below undoes the prefix that CreateJunction adds.
            string target = System.Text.Encoding.Unicode.GetString(buffer.PathBuffer, buffer.SubstituteNameOffset, buffer.SubstituteNameLength);
            if (target.StartsWith(ResourceLoader.DecodeString2(73887)))
            {
                target = target.Substring(ResourceLoader.DecodeString2(73887).Length);
            }
            return target;
        }
        finally
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(outBuffer);
        }
    }

    private static Microsoft.Win32.SafeHandles.SafeFileHandle OpenReparsePoint(string reparsePoint, uint accessMode)
    {
        // The true argument makes the SafeFileHandle own the raw handle, so each caller's using
        // block closes it.
        Microsoft.Win32.SafeHandles.SafeFileHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(CreateFile(reparsePoint, accessMode, 7u, System.IntPtr.Zero, 3u, 35651584u, System.IntPtr.Zero), true);
        if (handle.IsInvalid)
        {
            ThrowLastWin32Error("Failed to open reparse point handle.");
        }
        return handle;
    }

    /// <summary>
    /// Must run right after the failing call, before any other call can overwrite the last Win32
    /// error. That error becomes the inner exception.
    /// </summary>
    private static void ThrowLastWin32Error(string message)
    {
        throw new System.IO.IOException(message, System.Runtime.InteropServices.Marshal.GetExceptionForHR(System.Runtime.InteropServices.Marshal.GetHRForLastWin32Error()));
    }

    /// <summary>
    /// The default sequential layout puts the fields in header order: 4 + 2 + 2 bytes, then four
    /// ushorts, then the fixed buffer, 16384 bytes in all.
    /// </summary>
    private struct ReparseDataBuffer
    {
        public uint ReparseTag;

        public ushort ReparseDataLength;

        public ushort Reserved;

        public ushort SubstituteNameOffset;

        public ushort SubstituteNameLength;

        public ushort PrintNameOffset;

        public ushort PrintNameLength;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 16368)]
        public byte[] PathBuffer;
    }
}
internal sealed class StringUtil
{

    /// <summary>
    /// Null or empty input is returned unchanged, and the suffix is never doubled: with suffix "x",
    /// "a" becomes "ax" while "ax" stays "ax".
    /// </summary>
    public static string AppendSuffix(string path, string suffix)
    {
        if (!string.IsNullOrEmpty(path))
        {
            if (!path.EndsWith(suffix))
            {
                return path + suffix;
            }
        }
        return path;
    }

    public static string AppendSlash(string path)
    {
        return StringUtil.AppendSuffix(path, ResourceLoader.DecodeString2(88071));
    }

    /// <summary>
    /// Removes at most one leading copy of the prefix.
    /// </summary>
    public static string TrimPrefix(string path, string prefix)
    {
        if (!string.IsNullOrEmpty(path))
        {
            if (path.StartsWith(prefix))
            {
                return path.Substring(prefix.Length);
            }
        }
        return path;
    }

    /// <summary>
    /// Gives false for null or empty input instead of throwing.
    /// </summary>
    public static bool EndsWithLiteral(string path)
    {
        return !string.IsNullOrEmpty(path) && path.EndsWith(ResourceLoader.DecodeString2(87768));
    }

    public static string NormalizeSlashes(string path)
    {
        // Replaces every occurrence of one decoded string with another. A null path throws here.
        return path.Replace(ResourceLoader.DecodeString2(87725), ResourceLoader.DecodeString2(86229));
    }

    public static string GetDirectoryPart(string path)
    {
        // Contains tests the whole decoded string, but the cut below uses only its first
        // character. The result keeps everything up to and including the last separator, and is
        // empty when there is none.
        if (!path.Contains(ResourceLoader.DecodeString2(86227)))
        {
            return string.Empty;
        }
        return path.Substring(0, path.LastIndexOf(ResourceLoader.DecodeString2(86227)[0]) + 1);
    }

    public static string GetFileName(string path)
    {
        if (!path.Contains(ResourceLoader.DecodeString2(86225)))
        {
            return path;
        }
        // Gives the text after the last separator, the whole path when there is no separator, and
        // an empty string when the path ends with one.
        return path.Substring(path.LastIndexOf(ResourceLoader.DecodeString2(86225)[0]) + 1);
    }

    /// <summary>
    /// The checks run in order. An empty endpoint gives false, and a matching nameConvention prefix
    /// gives true. Otherwise the account's addressing model decides only when the endpoint is all
    /// lower case, lacks the decoded marker and the bucket is not flagged as sensitive; every other
    /// case gives true.
    /// </summary>
    public static bool UsePathStyleAddressing(AccountBase account, string endpoint, string bucketName, string nameConvention)
    {
        if (string.IsNullOrEmpty(endpoint))
        {
            return false;
        }
        if (nameConvention != null)
        {
            if (nameConvention.StartsWith(ResourceLoader.DecodeString2(86173)))
            {
                return true;
            }
        }
        string bucket = bucketName;
        if (bucketName.Contains(ResourceLoader.DecodeString2(85992)))
        {
            // A bucket name holding the marker is reduced to its first colon-separated piece
            // before it is checked. A null bucketName throws above.
            bucket = System.Linq.Enumerable.First<string>(StringExtensions.SplitColons(bucketName));
        }
        if (endpoint == endpoint.ToLower())
        {
            if (!endpoint.Contains(ResourceLoader.DecodeString2(85910)))
            {
                if (!SensitiveDataDetector.IsSensitiveValue(bucket))
                {
                    return account.AddressingModel == cylelin.lib.S3AddressingModel.Path;
                }
            }
        }
        return true;
    }

    public static string Decode(string str)
    {
        // HttpUtility.UrlDecode also turns '+' into a space.
        return System.Web.HttpUtility.UrlDecode(str);
    }

    public static string UrlEncode(string str)
    {
        return StringUtil.UrlEncodeWithOptions(str, false);
    }

    public static string UrlEncodeWithOptions(string str, bool replaceSlash)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // Encoding works on UTF-8 bytes, so one non-ASCII character becomes several formatted
        // bytes: "é" is 0xC3 0xA9, giving two formatted entries.
        byte[] bytes = new System.Text.UTF8Encoding().GetBytes(str);
        for (int index = 0; index < bytes.Length; index++)
        {
            byte value = bytes[index];
            // Keeps ASCII letters, digits and '_', '-', '~', '.' as they are.
            if ((value >= 65 && value <= 90) || (value >= 97 && value <= 122) || (value >= 48 && value <= 57)
                || value == 95 || value == 45 || value == 126 || value == 46)
            {
                builder.Append((char)value);
            }
            else if (value == 47)
            {
                // A slash is kept as is unless replaceSlash asks for the decoded replacement.
                if (replaceSlash)
                {
                    builder.Append(ResourceLoader.DecodeString2(85904));
                }
                else
                {
                    builder.Append((char)value);
                }
            }
            else
            {
                // Every other byte, space included, goes through the decoded format string, one
                // byte at a time.
                builder.AppendFormat(ResourceLoader.DecodeString2(85897), value);
            }
        }
        return builder.ToString();
    }
}
public class BucketEntry
{
    /// <summary>
    /// The getter appends the decoded suffix to Key, while the setter stores the value in Key
    /// unchanged.
    /// </summary>
    public string FolderPath
    {
        get
        {
            return StringUtil.AppendSlash(Key);
        }
        
        set
        {
            Key = value;
        }
    }

    public bool HasNoBucket
    {
        get
        {
            return string.IsNullOrEmpty(Bucket);
        }
    }

    public bool HasNoFolder
    {
        get
        {
            // True only when Key is null or empty, since AppendSlash returns those unchanged.
            return string.IsNullOrEmpty(FolderPath);
        }
    }

    public string Bucket = string.Empty;
    public string Key = string.Empty;


    public BucketEntry()
    {
    }

    public BucketEntry(string _name, string _value)
    {
        Bucket = _name;
        // Goes through the FolderPath setter, so _value is stored as Key verbatim.
        FolderPath = _value;
    }

    public BucketEntry(string _kvp)
    {
        Bucket = string.Empty;
        Key = string.Empty;
        if (string.IsNullOrEmpty(_kvp))
        {
            return;
        }
        // All leading separator characters are stripped, and the rest is split at the first
        // separator. The text before it becomes Bucket and the text after it becomes Key; with no
        // separator, everything is Bucket and Key stays empty.
        string trimmed = _kvp.TrimStart(new char[]
        {
                ResourceLoader.DecodeString2(75254)[0]
        });
        int index = trimmed.IndexOf(ResourceLoader.DecodeString2(75254));
        if (index == -1)
        {
            Bucket = trimmed;
            return;
        }
        Bucket = trimmed.Substring(0, index);
        FolderPath = trimmed.Substring(index + 1);
    }

    public string FullPath
    {
        get
        {
            string result = Bucket;
            if (!string.IsNullOrEmpty(FolderPath))
            {
                // The folder part is added only when Key is non-empty, so a bucket-only entry
                // yields just the bucket name.
                result = result + ResourceLoader.DecodeString2(75177) + FolderPath;
            }
            return result;
        }
    }

    public override string ToString()
    {
        return this.FullPath;
    }

    public string ToXmlElement()
    {
        // SecurityElement.Escape escapes XML special characters in FullPath. FromXmlNode reads
        // InnerText back through the string constructor, so a round trip goes through its
        // splitting rules.
        return ResourceLoader.DecodeString2(75159) + System.Security.SecurityElement.Escape(this.FullPath) + ResourceLoader.DecodeString2(75143);
    }

    public static BucketEntry FromXmlNode(System.Xml.XmlNode xml)
    {
        return new BucketEntry(xml.InnerText);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        // Requires the exact same runtime type, so an instance of a derived type never equals a
        // base instance.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return this.Equals((BucketEntry) obj);
    }

    public bool EqualsLocation(BucketEntry _set)
    {
        if ((object) _set == null)
        {
            return false;
        }
        // With one operand typed as object this is reference equality, not the overloaded
        // operator, which avoids recursion.
        if (this == (object) _set)
        {
            return true;
        }
        return this.Equals(_set);
    }

    private bool Equals(BucketEntry _set)
    {
        // Compares FolderPath, not Key, so a Key with and without the trailing suffix compares
        // equal. GetHashCode uses the same two values, so equal entries hash alike.
        return string.Equals(Bucket, _set.Bucket) && string.Equals(FolderPath, _set.FolderPath);
    }

    public override int GetHashCode()
    {
        // Mixes Bucket and FolderPath by XOR and multiply. Changing Bucket or Key changes the
        // hash, so entries held in hashed collections must not be modified.
        int hash = unchecked(-2128831035 * 16777619);
        hash = (hash ^ (Bucket == null ? 0 : Bucket.GetHashCode())) * 16777619;
        return hash ^ (FolderPath == null ? 0 : FolderPath.GetHashCode());
    }

    public static bool operator ==(BucketEntry _set1, BucketEntry _set2)
    {
        // Null-safe: two nulls are equal, and a null compared with a non-null entry is not.
        if ((object)_set1 != null)
        {
            return _set1.EqualsLocation(_set2);
        }
        return (object) _set2 == null;
    }

    public static bool operator !=(BucketEntry _set1, BucketEntry _set2)
    {
        return !(_set1 == _set2);
    }
}
