/*
 * Deletes the path it holds when disposed. A path that is already gone counts as done, and other
 * failures are handed to CompletionProbe.ScheduleDelete for a later attempt.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class FileLock : IDisposable
{
  public readonly String DirectoryPath;
  private int mDisposed;

  public FileLock(String path)
  {
    if (String.IsNullOrWhiteSpace(path))
      throw new ArgumentException("Path cannot be null, empty, or whitespace.", "path");
    DirectoryPath = path;
  }

  public void Dispose()
  {
    // Only the first Dispose call gets past this exchange, so repeated or concurrent calls cannot
    // delete or schedule twice.
    if (Interlocked.Exchange(ref mDisposed, 1) != 0)
      return;

    try
    {
      if (LongPathFile.DeleteFile(DirectoryPath))
        return;

      int error = Marshal.GetLastWin32Error();
      switch (error)
      {
        case 2:
        case 3:
          return;
      }
    }
    catch (FileNotFoundException) { return; }
    catch (DirectoryNotFoundException) { return; }
    catch (IOException) { }
    catch (UnauthorizedAccessException) { }

    // Reached when DeleteFile fails with any other error code, or throws IOException or
    // UnauthorizedAccessException.
    CompletionProbe.ScheduleDelete(DirectoryPath, 1000);
  }
}
