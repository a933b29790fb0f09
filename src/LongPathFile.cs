/*
 * Wraps common file and directory operations so they keep working on very long Windows paths. Most
 * methods first run the path through Normalize, which rewrites stray colons, some looked-up
 * substrings and invalid characters, then expands it with ToLongPathName. If the normalized path
 * is shorter than 0xF8 (248) characters, the standard System.IO call is used. Otherwise the method
 * calls NativeFileApi with a path built by ToExtendedPath. Copy and move take the native route
 * when either path reaches that length, and streams handed back own their handles and must be
 * disposed by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Web;
using Microsoft.Win32.SafeHandles;
using FileAttributes = System.IO.FileAttributes;

/// <summary>
/// https://msdn.microsoft.com/en-us/library/windows/desktop/aa365200
///
/// http://pinvoke.net/default.aspx/kernel32.FindFirstFile
/// http://pinvoke.net/default.aspx/kernel32.FindNextFile
///
/// http://pinvoke.net/default.aspx/Structures.WIN32_FIND_DATA
///
/// http://pinvoke.net/default.aspx/kernel32.FindClose
/// </summary>
public static class LongPathFile
{
    /// <summary>
    /// Marker tested by HasLongPathPrefix and kept by Combine; its text comes from the resource
    /// table and decides which extended prefix ToExtendedPath adds.
    /// </summary>
    private static readonly string LongPathPrefix = ResourceLoader.LookupString(83294);

    #region Declarations

    public static string Combine(string path1, string path2)
    {
        // Trailing separators are trimmed from path1 so the join yields one separator; e.g.
        // 'C:\dir\' plus 'f.txt' gives 'C:\dir\f.txt', assuming Normalize leaves these unchanged.
        var first = Normalize(path1).TrimEnd(Path.DirectorySeparatorChar);
        var combined = Normalize(first + Path.DirectorySeparatorChar + path2).TrimEnd(Path.DirectorySeparatorChar);

        // Normalize may change the front of the joined text, so the marker is put back when path1
        // carried it and the result no longer does.
        if (path1.StartsWith(LongPathPrefix))
            if (!combined.StartsWith(LongPathPrefix))
                combined = combined.Insert(0, LongPathPrefix);

        return combined;
    }
    public static string GetDirectoryName(string path)
    {
        var normalized = Normalize(path);

        // Long paths skip Path.GetDirectoryName and cut at the last separator, so 'D:\x\y' yields
        // 'D:\x'; no separator, or one only at index 0, logs an error and returns null.
        if (normalized.Length < 0xF8)
            return Path.GetDirectoryName(normalized);

        var index = normalized.LastIndexOf(Path.DirectorySeparatorChar);

        if (index <= 0)
        {
            LogWriter.LogError(ResourceLoader.LookupString(74864));
            return null;
        }

        return normalized.Substring(0, index);
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa365247.aspx
    ///
    /// Due to the string prefix use by this method,
    /// the total can extend to the max file path.
    /// </summary>
    public static bool CanCreateDirectory(string path)
    {
        // Recursive: it tries the path itself, and if that fails creates the parent first and
        // retries once. For a long 'C:\a\b' with 'C:\a' missing, the native create fails, the call
        // recurses on 'C:\a', creates it, then creates 'C:\a\b'. Recursion stops at a path with no
        // separator past index 0, giving false.
        var created = false;

        try
        {
            if (DirectoryExists(path))
                return created = true;

            if (CreateDirectory(path))
                return created = true;

            var index = path.LastIndexOf(Path.DirectorySeparatorChar);

            if (index > 0)
                created = CanCreateDirectory(path.Substring(0, index)) && CreateDirectory(path);
        }
        catch (IOException ex)
        {
            // Only IOException is caught and logged here; other exception types reach the caller.
            LogWriter.LogError(ResourceLoader.LookupString(74781) + ex);
            return false;
        }

        return created;
    }
    public static bool CreateDirectory(string path)
    {
        var normalized = Normalize(path);

        if (DirectoryExists(normalized))
            return true;

        // The short branch gives true unless Directory.CreateDirectory throws, and that call also
        // creates missing parents. The native branch returns the API's own result and needs the
        // parent to exist, which is why CanCreateDirectory walks upward.
        return (normalized.Length < 0xF8)
            ? Directory.CreateDirectory(normalized) != null
            : NativeFileApi.CreateDirectory(ToExtendedPath(normalized), IntPtr.Zero);
    }
    public static bool DirectoryExists(string path)
    {
        // Null or empty paths are answered false before Normalize is reached.
        if (string.IsNullOrEmpty(path))
            return false;

        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return Directory.Exists(normalized);

        var attributes = NativeFileApi.GetFileAttributes(ToExtendedPath(normalized));

        // uint.MaxValue is the failure value of GetFileAttributes; otherwise the path counts as a
        // directory when bit 0x10 is set.
        return (uint.MaxValue != attributes) && (0x00000010 & attributes) != 0x00000000;
    }
    public static bool FileExists(string path)
    {
        if (string.IsNullOrEmpty(path))
            return false;

        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return File.Exists(normalized);

        var attributes = NativeFileApi.GetFileAttributes(ToExtendedPath(normalized));

        // On long paths any readable attribute value other than zero counts as existing; the
        // directory bit is not checked here.
        return (uint.MaxValue != attributes) && 0x00000000 != attributes;
    }

    public static bool IsDirectory(string path)
    {
        // Never throws. ArgumentException from a malformed path gives false quietly, and any other
        // exception is logged as a warning and also gives false, so a missing path and a file both
        // read as not a directory.
        uint attributes; bool isDirectory;

        try
        {
            var normalized = Normalize(path);

            if (normalized.Length >= 0xF8)
            {
                attributes = NativeFileApi.GetFileAttributes(ToExtendedPath(normalized));

                isDirectory = (uint.MaxValue == attributes) ? false : (0x10 & attributes) != 0x0;
            }
            else
                isDirectory = ((FileAttributes.Directory & File.GetAttributes(normalized)) == FileAttributes.Directory);
        }
        catch (ArgumentException)
        {
            isDirectory = false;
        }
        catch (Exception ex)
        {
            LogWriter.LogWarning(ResourceLoader.LookupString(73941) + ex);
            return false;
        }

        return isDirectory;
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/aa365247.aspx
    ///
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa365247.aspx
    /// </summary>
    public static bool HasLongPathPrefix(string path)
    {
        return path.StartsWith(LongPathPrefix);
    }
    public static bool IsDriveRooted(string path)
    {
        // Needs at least three characters, else the indexer throws; true only for a letter, a
        // colon and a backslash, e.g. 'C:\x' but not 'C:x' or '\\srv'.
        return char.IsLetter(path[0]) && ':' == path[1] && '\\' == path[2];
    }
    public static string[] GetFiles(string path)
    {
        // Each entry costs an extra IsDirectory lookup, and entries whose check fails are counted
        // as files.
        return GetAllEntries(path).Where(entry => !IsDirectory(entry)).ToArray();
    }
    public static string[] GetDirectories(string path)
    {
        // Uses the same IsDirectory test, so entries it cannot read are left out.
        return GetAllEntries(path).Where(IsDirectory).ToArray();
    }
    /// <summary>
    /// The search pattern used for all entries comes from the resource table.
    /// </summary>
    public static string[] GetAllEntries(string path) { return GetEntries(path, ResourceLoader.LookupString(73863)); }
    public static string[] GetEntries(string path, string searchPattern)
    {
        var normalized = Normalize(path);

        // Short paths return the framework result directly; only the long branch below filters
        // entries by name.
        if (normalized.Length < 0xF8)
            return Directory.GetFileSystemEntries(normalized, searchPattern);

        NativeFileApi.FileSearchHandle handle;
        NativeFileApi.FindData findData;
        List<string> entries;

        // The using block disposes the search handle even if an exception is thrown inside it; an
        // invalid handle raises Win32Exception built from the last Win32 error.
        using (handle = NativeFileApi.FindFirstFile(ToExtendedPath(normalized + Path.DirectorySeparatorChar + searchPattern), out findData))
        {
            if (handle.IsInvalid)
                throw new Win32Exception();

            entries = new List<string>();

            do
            {
                // Entries whose names equal either of two resource strings are skipped; the rest
                // are returned as full paths built from the normalized directory.
                if (!findData.FileName.Equals(ResourceLoader.LookupString(89253)))
                    if (!findData.FileName.Equals(ResourceLoader.LookupString(89251)))
                        entries.Add(normalized + Path.DirectorySeparatorChar + findData.FileName);
            }
            while (NativeFileApi.FindNextFile(handle, out findData));

            // When FindNextFile returns false, the reason is left in the last error; 0 or 0x12
            // ends the loop normally and any other code is thrown.
            var error = Marshal.GetLastWin32Error();

            if (error > 0 && error != 0x12)
                throw new Win32Exception(error);
        }

        return entries.ToArray();
    }

    internal static FileEntry[] GetEntryInfos(string path, string searchPattern)
    {
        List<FileEntry> entries; FileSystemInfo[] infos; int index; FileSystemInfo info;

        var normalized = Normalize(path);

        // Short paths read DirectoryInfo results; directories get Length 0 because only FileInfo
        // has a length.
        if (normalized.Length < 0xF8)
        {
            entries = new List<FileEntry>();
            infos = new DirectoryInfo(normalized).GetFileSystemInfos(searchPattern);

            for (index = 0; index < infos.Length; index++)
            {
                info = infos[index];

                entries.Add(new FileEntry
                {
                    Name = info.Name,
                    Attributes = info.Attributes,

                    Length = (info is FileInfo) ? ((FileInfo)info).Length : 0,

                    LastWriteTime = info.LastWriteTime,
                });
            }

            return entries.ToArray();
        }

        NativeFileApi.FileSearchHandle handle; NativeFileApi.FindData findData;

        using (handle = NativeFileApi.FindFirstFile(ToExtendedPath(normalized + Path.DirectorySeparatorChar + searchPattern), out findData))
        {
            if (handle.IsInvalid)
                throw new Win32Exception();

            entries = new List<FileEntry>();

            // Size halves are combined as High << 32 | Low after casting to uint so a set top bit
            // is not sign-extended; High 1 and Low 0 give 4294967296 bytes. Write time is joined
            // the same way and turned into local time by DateTime.FromFileTime.
            do
            {
                // Mirrors GetEntries but keeps name, attributes, size and write time; the two
                // skipped names come from other resource ids.
                if (findData.FileName != ResourceLoader.LookupString(89238))
                    if (findData.FileName != ResourceLoader.LookupString(89244))
                        entries.Add(new FileEntry
                        {
                            Name = findData.FileName,
                            Attributes = findData.FileAttributes,
                            Length = ((long)(uint)findData.FileSizeHigh << 32) | (uint)findData.FileSizeLow,
                            LastWriteTime = DateTime.FromFileTime(((long)(uint)findData.LastWriteTimeHigh << 32) | (uint)findData.LastWriteTimeLow),
                        });
            }
            while (NativeFileApi.FindNextFile(handle, out findData));

            // index is reused to hold the last Win32 error, and the same 0/0x12 rule as in
            // GetEntries applies.
            index = Marshal.GetLastWin32Error();

            if (index > 0 && index != 0x12)
                throw new Win32Exception(index);
        }

        return entries.ToArray();
    }

    public static bool IsSymbolicLink(string path)
    {
        // Walks from the parent directory up through each ancestor until GetDirectoryName returns
        // null or empty. It returns true once path exists as a file and the current ancestor has
        // the ReparsePoint attribute, and false otherwise.
        for (var directory = GetDirectoryName(path); !string.IsNullOrEmpty(directory); directory = GetDirectoryName(directory))
        {
            if (FileExists(path))
                if (GetAttributes(directory).HasFlag(FileAttributes.ReparsePoint))
                    return true;
        }

        return false;
    }

    #endregion

    #region Paths

    public static string GetExtension(string path)
    {
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return Path.GetExtension(normalized);
        
        // Long paths take everything from the last dot, e.g. '...\report.txt' gives '.txt'; no
        // dot, or a dot at index 0, gives an empty string.
        var index = normalized.LastIndexOf('.');

        return (index <= 0) ? string.Empty : normalized.Substring(index, normalized.Length - index);
    }
    public static string GetFileName(string path)
    {
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return Path.GetFileName(normalized);

        // Returns the text after the last separator; a path with no separator past index 0 logs a
        // warning and returns null.
        var index = normalized.LastIndexOf(Path.DirectorySeparatorChar);

        if (index <= 0)
        {
            LogWriter.LogWarning(ResourceLoader.LookupString(88930));
            return null;
        }

        return normalized.Substring(index + 1, normalized.Length - index - 1);
    }
    public static string GetFileNameWithoutExtension(string path)
    {
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return Path.GetFileNameWithoutExtension(normalized);

        var fileName = GetFileName(normalized);

        // A dot at index 0 is not taken as an extension start, so '.config' is returned whole.
        var index = fileName.LastIndexOf('.');

        return (index <= 0) ? fileName : fileName.Substring(0, index);
    }

    public static string GetFullPath(string path)
    {
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return Path.GetFullPath(normalized);

        // Rooted long paths are returned as they are; relative ones are joined to the current
        // directory and normalized again.
        return Path.IsPathRooted(normalized)
            ? normalized
            : Normalize(Combine(Normalize(Directory.GetCurrentDirectory()), normalized));
    }

    #endregion

    #region FileInfo

    public static long GetFileSize(string path)
    {
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return new FileInfo(normalized).Length;

        // The handle is opened read-only with read sharing just to query the size, and the using
        // block closes it.
        using (var handle = NativeFileApi.CreateFile(ToExtendedPath(normalized), NativeFileApi.FileAccess.Read, FileShare.Read,
            IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero))
        {
            if (handle.IsInvalid)
                throw new Win32Exception(ResourceLoader.LookupString(88859));

            long size;

            if (!NativeFileApi.GetFileSizeEx(handle, out size))
                throw new Win32Exception(ResourceLoader.LookupString(87692));

            return size;
        }
    }

    public static DateTime GetCreationTime(string path)
    {
        return GetFileTimes(path).CreationTime;
    }
    public static DateTime GetLastAccessTime(string path)
    {
        return GetFileTimes(path).AccessTime;
    }
    public static DateTime GetLastWriteTime(string path)
    {
        return GetFileTimes(path).WriteTime;
    }

    private static FileTimes GetFileTimes(string path)
    {
        // Short paths build FileTimes from FileInfo's local times. Long paths fill the three
        // FileTimeStruct fields directly through GetFileTime, passed by ref into the struct.
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return new FileTimes(new FileInfo(normalized));

        using (var handle = NativeFileApi.CreateFile(ToExtendedPath(normalized), NativeFileApi.FileAccess.Read, FileShare.ReadWrite,
            IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero))
        {
            if (handle.IsInvalid)
                throw new Win32Exception(ResourceLoader.LookupString(87406));

            // default leaves all three structs zeroed until GetFileTime overwrites them.
            var times = default(FileTimes);

            if (!NativeFileApi.GetFileTime(handle, ref times.CreationFileTime, ref times.AccessFileTime, ref times.WriteFileTime))
                throw new Win32Exception(ResourceLoader.LookupString(87444));

            return times;
        }
    }

    public static void SetCreationTime(string path, DateTime time)
    {
        // The two unused slots get DateTime.MinValue, which ToFileTime stores as a zeroed
        // FileTimeStruct.
        SetFileTimes(path, new FileTimes(time, DateTime.MinValue, DateTime.MinValue));
    }
    public static void SetLastAccessTime(string path, DateTime time)
    {
        SetFileTimes(path, new FileTimes(DateTime.MinValue, time, DateTime.MinValue));
    }
    public static void SetLastWriteTime(string path, DateTime time)
    {
        SetFileTimes(path, new FileTimes(DateTime.MinValue, DateTime.MinValue, time));
    }

    /// <summary>
    /// Local to PC file time to IAS file time(UTC to UTC)
    /// https://stackoverflow.com/questions/8389938/how-is-the-daylight-saving-time-dst-applied-to-file-properties
    /// https://stackoverflow.com/a/23847355
    /// </summary>
    private static void SetFileTimes(string path, FileTimes times)
    {
        // Short paths pick Directory or File setters by IsDirectory and convert each value to UTC
        // first. Long paths open a write handle and call SetFileTime once per value, passing
        // IntPtr.Zero for the two other slots.
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
        {
            // IsDirectory receives the raw path and normalizes it again itself.
            if (IsDirectory(path))
            {
                if (DateTime.MinValue != times.CreationTime)
                    Directory.SetCreationTimeUtc(normalized, times.CreationTime.ToUniversalTime());

                if (DateTime.MinValue != times.AccessTime)
                    Directory.SetLastAccessTimeUtc(normalized, times.AccessTime.ToUniversalTime());

                if (DateTime.MinValue != times.WriteTime)
                    Directory.SetLastWriteTimeUtc(normalized, times.WriteTime.ToUniversalTime());

                return;
            }

            if (DateTime.MinValue != times.CreationTime)
                File.SetCreationTimeUtc(normalized, times.CreationTime.ToUniversalTime());

            if (DateTime.MinValue != times.AccessTime)
                File.SetLastAccessTimeUtc(normalized, times.AccessTime.ToUniversalTime());

            if (DateTime.MinValue != times.WriteTime)
                File.SetLastWriteTimeUtc(normalized, times.WriteTime.ToUniversalTime());

            return;
        }

        // ReadWrite sharing lets the open succeed while other readers or writers hold the file.
        using (var handle = NativeFileApi.CreateFile(ToExtendedPath(normalized), NativeFileApi.FileAccess.Write, FileShare.ReadWrite,
            IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero))
        {
            if (handle.IsInvalid)
                throw new Win32Exception(ResourceLoader.LookupString(87145));

            if (DateTime.MinValue != times.CreationTime)
                if (!NativeFileApi.SetFileTime(handle, ref times.CreationFileTime, IntPtr.Zero, IntPtr.Zero))
                    throw new Win32Exception(ResourceLoader.LookupString(87109));

            if (DateTime.MinValue != times.AccessTime)
                if (!NativeFileApi.SetFileTime(handle, IntPtr.Zero, ref times.AccessFileTime, IntPtr.Zero))
                    throw new Win32Exception(ResourceLoader.LookupString(87072));

            if (DateTime.MinValue != times.WriteTime)
                if (!NativeFileApi.SetFileTime(handle, IntPtr.Zero, IntPtr.Zero, ref times.WriteFileTime))
                    throw new Win32Exception(ResourceLoader.LookupString(87051));
        }
    }
    /// <summary>
    /// Holds the three times in native form so they can be passed by ref to GetFileTime and
    /// SetFileTime; the DateTime properties convert back to local time on every read.
    /// </summary>
    private struct FileTimes
    {
        public NativeFileApi.FileTimeStruct CreationFileTime;
        public NativeFileApi.FileTimeStruct AccessFileTime;
        public NativeFileApi.FileTimeStruct WriteFileTime;

        public DateTime CreationTime
        {
            get { return ToDateTime(CreationFileTime); }
        }
        public DateTime AccessTime
        {
            get { return ToDateTime(AccessFileTime); }
        }
        public DateTime WriteTime
        {
            get { return ToDateTime(this.WriteFileTime); }
        }

        /// <summary>
        /// HighDateTime is widened to long before the shift so its bits land in the upper 32 bits.
        /// </summary>
        private static DateTime ToDateTime(NativeFileApi.FileTimeStruct fileTime) { return DateTime.FromFileTime(((long)fileTime.HighDateTime << 32) | fileTime.LowDateTime); }
        private static NativeFileApi.FileTimeStruct ToFileTime(DateTime time)
        {
            // DateTime.MinValue maps to a zeroed struct instead of going through ToFileTime.
            if (DateTime.MinValue == time)
                return default(NativeFileApi.FileTimeStruct);

            // ToFileTime yields a 64-bit count that is split into halves; for 0x0000000200000005,
            // LowDateTime is 5 and HighDateTime is 2.
            var value = time.ToFileTime();

            return new NativeFileApi.FileTimeStruct
            {
                LowDateTime = (uint)(value & 0xFFFFFFFFL),
                HighDateTime = (uint)(value >> 32),
            };
        }

        public FileTimes(FileInfo info)
        {
            CreationFileTime = ToFileTime(info.CreationTime);
            AccessFileTime = ToFileTime(info.LastAccessTime);
            this.WriteFileTime = ToFileTime(info.LastWriteTime);
        }
        public FileTimes(DateTime creationTime, DateTime accessTime, DateTime writeTime)
        {
            CreationFileTime = FileTimes.ToFileTime(creationTime);
            AccessFileTime = FileTimes.ToFileTime(accessTime);
            this.WriteFileTime = FileTimes.ToFileTime(writeTime);
        }
    }

    /// <summary>
    /// Plain record returned by GetEntryInfos; Name holds only the entry name, not its full path.
    /// </summary>
    internal struct FileEntry
    {
        public string Name;
        public FileAttributes Attributes;
        public long Length;
        public DateTime LastWriteTime;
    }

    #endregion

    #region FileInfo.Attributes

    public static FileAttributes GetAttributes(string path)
    {
        var normalized = Normalize(path);

        // Long paths cast the raw native attribute word straight to FileAttributes.
        return (normalized.Length < 0xF8)
            ? File.GetAttributes(normalized)
            : (FileAttributes)(int)NativeFileApi.GetFileAttributes(ToExtendedPath(normalized));
    }

    public static void SetAttributes(string path, FileAttributes attributes)
    {
        var normalized = Normalize(path);

        // The native branch throws Win32Exception when SetFileAttributes fails; the short branch
        // lets File.SetAttributes throw on its own.
        if (normalized.Length < 0xF8)
            File.SetAttributes(normalized, attributes);
        else if (!NativeFileApi.SetFileAttributes(ToExtendedPath(normalized), (uint)attributes))
            throw new Win32Exception();
    }

    #endregion

    #region File.Read/Write

    public static FileStream OpenStream(string path, FileMode mode = FileMode.OpenOrCreate)
    {
        var normalized = Normalize(path);

        // Short paths open read-write with read sharing. Long paths ask for generic read and write
        // on the native handle, wrap it in a FileStream created with FileAccess.Write, and that
        // stream takes ownership of the handle.
        if (normalized.Length < 0xF8)
            return new FileStream(normalized, mode, System.IO.FileAccess.ReadWrite, FileShare.Read);

        var handle = NativeFileApi.CreateFile(ToExtendedPath(normalized), NativeFileApi.FileAccess.GenericRead | NativeFileApi.FileAccess.GenericWrite, FileShare.Read,
            IntPtr.Zero, mode, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid)
            throw new Win32Exception();

        return new FileStream(handle, System.IO.FileAccess.Write);
    }
    public static void WriteAllText(string path, string contents)
    {
        // FileMode.Create truncates an existing file; disposing the writer also disposes the
        // stream and its handle.
        using (var writer = new StreamWriter(OpenStream(path, FileMode.Create)))
            writer.Write(contents);
    }

    public static FileStream OpenReadStream(string path, FileShare share = FileShare.ReadWrite)
    {
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return new FileStream(normalized, FileMode.Open, System.IO.FileAccess.Read, share);

        // The native handle is opened for reading with the caller's share mode and handed to a
        // read-only FileStream.
        var handle = NativeFileApi.CreateFile(ToExtendedPath(normalized), NativeFileApi.FileAccess.Read, share,
            IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid)
            throw new Win32Exception();

        return new FileStream(handle, System.IO.FileAccess.Read);
    }
    public static string ReadAllText(string path)
    {
        // Read sharing only, so the open fails while another handle holds write access.
        using (var reader = new StreamReader(OpenReadStream(path, FileShare.Read)))
            return reader.ReadToEnd();
    }

    public static FileStream OpenWithAccess(string path, FileMode mode, System.IO.FileAccess access, FileShare share)
    {
        var normalized = Normalize(path);

        if (normalized.Length < 0xF8)
            return new FileStream(normalized, mode, access, share);

        // Maps the managed access to native flags; All is the starting value and stays only for
        // values outside the three cases.
        var nativeAccess = NativeFileApi.FileAccess.All;

        switch (access)
        {
            case System.IO.FileAccess.Read:
                nativeAccess = NativeFileApi.FileAccess.Read;
                break;
            case System.IO.FileAccess.Write:
                nativeAccess = NativeFileApi.FileAccess.Write;
                break;
            case System.IO.FileAccess.ReadWrite:
                nativeAccess = NativeFileApi.FileAccess.GenericRead | NativeFileApi.FileAccess.GenericWrite;
                break;
        }

        var handle = NativeFileApi.CreateFile(ToExtendedPath(normalized), nativeAccess, share,
            IntPtr.Zero, mode, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid)
            throw new Win32Exception();

        return new FileStream(handle, access);
    }

    #endregion

    #region File.Delete

    public static void DeleteFileWithRetry(string path)
    {
        try
        {
            DeleteFile(path);
        }
        catch (IOException)
        {
            // One retry after a one-second pause, and a second IOException propagates. Long-path
            // failures come back from DeleteFile as false instead of throwing, so they are not
            // retried.
            System.Threading.Thread.Sleep(1000);

            DeleteFile(path);
        }
    }

    public static bool DeleteFile(string path)
    {
        var normalized = Normalize(path);

        // Short paths return true or throw from File.Delete; only the native branch reports
        // failure through false.
        if (normalized.Length < 0xF8)
        {
            File.Delete(normalized);
        }
        else if (!NativeFileApi.DeleteFile(ToExtendedPath(normalized)))
        {
            return false;
        }

        return true;
    }

    #endregion

    #region Directory.Delete

    public static bool DeleteDirectory(string path)
    {
        var normalized = Normalize(path);

        // Directory.Delete here is non-recursive, so the directory must already be empty;
        // DeleteTree empties it first.
        if (normalized.Length < 0xF8)
        {
            Directory.Delete(normalized);
        }
        else if (!NativeFileApi.RemoveDirectory(ToExtendedPath(normalized)))
        {
            return false;
        }

        return true;
    }

    public static void DeleteTree(string path)
    {
        var normalized = Normalize(path);

        // Every child is removed, with subdirectories emptied through recursion, before the
        // directory itself. The boolean results of DeleteFile and DeleteDirectory are not checked.
        var entries = GetAllEntries(normalized); var index = 0; string entry;

        for (; index < entries.Length; index++)
        {
            entry = entries[index];

            if (IsDirectory(entry))
            {
                DeleteTree(entry);
            }
            else
            {
                DeleteFile(entry);
            }
        }

        DeleteDirectory(normalized);
    }

    #endregion

    #region File.Copy/Directory.Copy

    public static void CopyFile(string source, string destination, bool overwrite)
    {
        var normalizedDestination = Normalize(destination);

        var normalizedSource = Normalize(source);

        // The native CopyFile takes a fail-if-exists flag, so overwrite is inverted; either path
        // reaching 0xF8 characters sends both through ToExtendedPath.
        if (normalizedSource.Length >= 0xF8 || normalizedDestination.Length >= 0xF8)
        {
            if (!NativeFileApi.CopyFile(ToExtendedPath(normalizedSource), ToExtendedPath(normalizedDestination), !overwrite))
                throw new Win32Exception();
        }
        else
            File.Copy(normalizedSource, normalizedDestination, overwrite);
    }

    #endregion

    #region File.Move/Directory.Move

    public static void MoveFile(string source, string destination)
    {
        // An existing destination is deleted first, with one delayed retry, because neither the
        // native move nor File.Move(string, string) replaces an existing file.
        if (FileExists(destination))
            DeleteFileWithRetry(destination);

        var normalizedSource = Normalize(source);
        var normalizedDestination = Normalize(destination);

        if (normalizedSource.Length >= 0xF8 || normalizedDestination.Length >= 0xF8)
        {
            if (!NativeFileApi.MoveFile(ToExtendedPath(normalizedSource), ToExtendedPath(normalizedDestination)))
                throw new Win32Exception();
        }
        else
            try
            {
                File.Move(normalizedSource, normalizedDestination);
            }
            catch (IOException)
            {
                // A failed short-path move deletes the destination again if it exists and tries
                // once more; a second failure propagates.
                if (FileExists(destination))
                    DeleteFileWithRetry(destination);

                File.Move(normalizedSource, normalizedDestination);
            }
    }

    #endregion

    /// <param name="path">file/folder path to verify</param>
    /// <returns>valid path</returns>
    public static string Normalize(string path)
    {
        var normalized = StringUtil.NormalizeSlashes(path); int index;
        
        // Each colon after index 1 is replaced by a looked-up string, last one first, so a drive
        // colon at index 1 survives; in 'C:\a:b' the colon at index 4 is replaced.
        if (normalized.Length > 2 && normalized.LastIndexOf(':') > 1)
            while ((index = normalized.LastIndexOf(':')) > 1)
            {
                normalized = normalized.Remove(index, 1).Insert(index, ResourceLoader.LookupString(86986));
            }

        // Two looked-up substitutions run before the invalid-character check.
        if (normalized.Contains(ResourceLoader.LookupString(85354))) normalized = normalized.Replace(ResourceLoader.LookupString(85354), ResourceLoader.LookupString(85305));

        if (normalized.Contains(ResourceLoader.LookupString(85285))) normalized = normalized.Replace(ResourceLoader.LookupString(85285), ResourceLoader.LookupString(85283));

        // Paths without invalid characters go straight to ToLongPathName.
        if (-1 == normalized.IndexOfAny(Path.GetInvalidPathChars()))
            return ToLongPathName(normalized);

        // Each invalid character present is replaced by its URL-encoded form in uppercase; if the
        // platform lists '<' as invalid, it becomes '%3C'.
        foreach (var invalidChar in Path.GetInvalidPathChars())
        {
            if (-1 == normalized.IndexOf(invalidChar))
                continue;

            var text = new string(invalidChar, 1);
            var encoded = Encoding.ASCII.GetString(HttpUtility.UrlEncodeToBytes(text)).ToUpper();

            normalized = normalized.Replace(text, encoded);
        }

        return ToLongPathName(normalized);
    }
    public static string GetRoot(string path)
    {
        var normalized = Normalize(path);

        // Long paths take the first three characters as the root, e.g. 'D:\' from 'D:\data\...'.
        return (normalized.Length < 0xF8)
            ? Path.GetPathRoot(normalized)
            : normalized.Substring(0x00, 0x03);
    }

    private static string ToLongPathName(string path)
    {
        // GetLongPathName is tried only when the path contains a looked-up marker, and a result of
        // 0 or less keeps the input. The buffer holds 0x7FFF (32767) characters.
        if (!path.Contains(ResourceLoader.LookupString(85493)))
            return path;

        var buffer = new StringBuilder(0x7FFF);

        return (NativeFileApi.GetLongPathName(path, buffer, buffer.Capacity) <= 0) ? path : buffer.ToString();
    }

    /// <summary>
    /// When using the API, remember:
    /// Using "\\?\" disables path processing.
    /// All paths passed to APIs must be fully qualified, as relative paths are not processed.
    /// The maximum path on Windows is 32,767 characters.
    /// https://msdn.microsoft.com/en-us/library/aa365247.aspx#maxpath
    /// </summary>
    private static string ToExtendedPath(string path)
    {
        // Paths without LongPathPrefix get NativeFileApi.ExtendedPathPrefix. Paths with it lose
        // leading copies of a looked-up character and get ExtendedUncPrefix instead.
        return (!HasLongPathPrefix(path))
            ? NativeFileApi.ExtendedPathPrefix + path
            : NativeFileApi.ExtendedUncPrefix + path.TrimStart(ResourceLoader.LookupString(85476)[0x00]);
    }

    public static void WriteReplacing(string path, string contents)
    {
        // The text goes to a sibling file named from path plus a looked-up suffix, then is copied
        // over path with overwrite, so path is touched only after the whole text is written.
        var tempPath = path + ResourceLoader.LookupString(85455);

        WriteAllText(tempPath, contents);

        CopyFile(tempPath, path, true);
    }

    public static string GetTempFileName()
    {
        // Only builds a name under the data folder from a fresh Guid in a looked-up format; no
        // file is created.
        return Combine(AppSettings.Instance.DataPath, Guid.NewGuid().ToString(ResourceLoader.LookupString(85410)));
    }
}
