using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Paths that could not be deleted yet; each is retried once after a delay on a pool thread.
/// </summary>
internal static class CompletionProbe
{
    private static readonly HashSet<string> pending = new HashSet<string>();

    public static void ScheduleDelete(string path, int delay)
    {
        lock (pending)
        {
            if (!pending.Add(path))
                return;
        }
        ThreadPool.QueueUserWorkItem(delegate
        {
            try
            {
                Thread.Sleep(delay);
                if (LongPathFile.DirectoryExists(path))
                    LongPathFile.DeleteDirectory(path);
                else if (LongPathFile.FileExists(path))
                    LongPathFile.DeleteFile(path);
            }
            catch (System.Exception e)
            {
                LogWriter.LogWarning(e.Message);
            }
            finally
            {
                lock (pending)
                {
                    pending.Remove(path);
                }
            }
        });
    }

    public static bool HasPending()
    {
        lock (pending)
        {
            return pending.Count > 0;
        }
    }
}
