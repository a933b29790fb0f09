using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

/// <summary>
/// kernel32 calls for paths of 248 characters or more, which System.IO does not take.
/// </summary>
internal static class NativeFileApi
{
    public static readonly string ExtendedPathPrefix = @"\\?\";

    public static readonly string ExtendedUncPrefix = @"\\?\UNC\";

    [Flags]
    public enum FileAccess : uint
    {
        GenericRead = 0x80000000,
        GenericWrite = 0x40000000,
        All = 0x10000000,
        Read = 0x80000000,
        Write = 0x40000000
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FileTimeStruct
    {
        public uint LowDateTime;
        public uint HighDateTime;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FindData
    {
        public FileAttributes FileAttributes;
        public FileTimeStruct CreationTime;
        public FileTimeStruct LastAccessTime;
        public int LastWriteTimeLow;
        public int LastWriteTimeHigh;
        public int FileSizeHigh;
        public int FileSizeLow;
        public int Reserved0;
        public int Reserved1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string FileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string AlternateFileName;
    }

    public sealed class FileSearchHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public FileSearchHandle() : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return FindClose(handle);
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct ShellFileInfo
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    [DllImport("kernel32.dll", EntryPoint = "CreateDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool CreateDirectory(string path, IntPtr securityAttributes);

    [DllImport("kernel32.dll", EntryPoint = "GetFileAttributesW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern uint GetFileAttributes(string path);

    [DllImport("kernel32.dll", EntryPoint = "SetFileAttributesW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool SetFileAttributes(string path, uint attributes);

    [DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern SafeFileHandle CreateFile(string path, FileAccess access, FileShare share, IntPtr securityAttributes, FileMode mode, FileAttributes flags, IntPtr template);

    [DllImport("kernel32.dll", EntryPoint = "GetFileSizeEx", SetLastError = true)]
    public static extern bool GetFileSizeEx(SafeFileHandle handle, out long size);

    [DllImport("kernel32.dll", EntryPoint = "GetFileTime", SetLastError = true)]
    public static extern bool GetFileTime(SafeFileHandle handle, ref FileTimeStruct creation, ref FileTimeStruct access, ref FileTimeStruct write);

    [DllImport("kernel32.dll", EntryPoint = "SetFileTime", SetLastError = true)]
    public static extern bool SetFileTime(SafeFileHandle handle, ref FileTimeStruct creation, IntPtr access, IntPtr write);

    [DllImport("kernel32.dll", EntryPoint = "SetFileTime", SetLastError = true)]
    public static extern bool SetFileTime(SafeFileHandle handle, IntPtr creation, ref FileTimeStruct access, IntPtr write);

    [DllImport("kernel32.dll", EntryPoint = "SetFileTime", SetLastError = true)]
    public static extern bool SetFileTime(SafeFileHandle handle, IntPtr creation, IntPtr access, ref FileTimeStruct write);

    [DllImport("kernel32.dll", EntryPoint = "DeleteFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool DeleteFile(string path);

    [DllImport("kernel32.dll", EntryPoint = "RemoveDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool RemoveDirectory(string path);

    [DllImport("kernel32.dll", EntryPoint = "CopyFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool CopyFile(string source, string destination, bool failIfExists);

    [DllImport("kernel32.dll", EntryPoint = "MoveFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool MoveFile(string source, string destination);

    [DllImport("kernel32.dll", EntryPoint = "GetLongPathNameW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern int GetLongPathName(string path, StringBuilder buffer, int length);

    [DllImport("kernel32.dll", EntryPoint = "FindFirstFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern FileSearchHandle FindFirstFile(string pattern, out FindData data);

    [DllImport("kernel32.dll", EntryPoint = "FindNextFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern bool FindNextFile(FileSearchHandle handle, out FindData data);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool FindClose(IntPtr handle);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr SHGetFileInfo(string path, uint attributes, ref ShellFileInfo info, uint size, uint flags);

    public static bool IsAvailable()
    {
        return Environment.OSVersion.Platform == PlatformID.Win32NT;
    }

    /// <summary>
    /// The shell's type name for an extension (use-file-attributes | type-name).
    /// </summary>
    public static string GetTypeName(string extension)
    {
        ShellFileInfo info = new ShellFileInfo();
        SHGetFileInfo(extension, 0x80, ref info, (uint)Marshal.SizeOf(info), 0x410);
        return info.szTypeName;
    }
}
