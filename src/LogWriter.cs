/*
 * Collects log entries from any thread into a locked backlog and hands them to one background
 * thread, which raises EntriesWritten and appends them to a per-process log file. Logging calls
 * filter entries by the current verbosity and set an auto-reset signal. The writer wakes on that
 * signal or after one second and takes the whole backlog as one chunk. Chunks that fail to append
 * wait in a retry queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

internal static class LogWriter
{
	public static event EventHandler<LogEntriesEventArgs> EntriesWritten;

	public static DirectoryInfo LogDirectory
	{
		get
		{
			return Directory.CreateDirectory(Path.Combine(AppSettings.Instance.DirectoryPath, ResourceLoader.LookupString(37433)));
		}
	}

	public static void Flush()
	{
		LogWriter._signal.Set();
	}

	public static bool HasPendingEntries()
	{
		// Counts only the backlog; chunks waiting in the retry queue are not included.
		lock (LogWriter._backlog)
		{
			return LogWriter._backlog.Count > 0;
		}
	}

	private static string GetLogFilePath(DateTime time)
	{
		return Path.Combine(LogWriter.LogDirectory.FullName, string.Format(ResourceLoader.LookupString(37421), LogWriter._processName, time));
	}

	static LogWriter()
	{
		// The fields must exist before the calls below, because LogStartup enqueues into the
		// backlog and signals the thread just started.
		LogWriter._lock = new object();
		LogWriter._signal = new AutoResetEvent(false);
		LogWriter._backlog = new List<LogEntry>();
		LogWriter._processName = Path.GetFileName(Process.GetCurrentProcess().ProcessName);
		LogWriter._queue = new Queue<string>();
		LogWriter.DeleteOldFiles();
		LogWriter.StartWriterThread();
		LogWriter.LogStartup();
	}

	private static void DeleteOldFiles()
	{
		bool flag = !AppSettings.Instance.Secondary.CleanupEnabled;
		if (!flag)
		{
			try
			{
				// With RetentionDays 30, a file last written 31 days ago is older than the cutoff
				// and is deleted, while one written 29 days ago stays.
				DateTime cutoff = DateTime.Now.AddDays(-AppSettings.Instance.Secondary.RetentionDays);
				EnumerableExtensions.ForEach(LogWriter.LogDirectory.GetFiles().Where(file => file.LastWriteTime < cutoff), file => file.Delete());
			}
			catch (Exception e)
			{
				EventLogger.LogException(e);
			}
		}
	}

	private static void StartWriterThread()
	{
		try
		{
			new Thread(new ThreadStart(LogWriter.WriterLoop))
			{
				IsBackground = true,
				Name = ResourceLoader.LookupString(37376),
				Priority = ThreadPriority.BelowNormal
			}.Start();
		}
		catch (Exception e)
		{
			EventLogger.LogException(e);
		}
	}

	private static void LogStartup()
	{
		try
		{
			LogWriter.LogVerbose(ResourceLoader.LookupString(34914) + UiText.UserAgent);
		}
		catch (Exception e)
		{
			EventLogger.LogException(e);
		}
	}

	private static void WriterLoop()
	{
		List<LogEntry> list = new List<LogEntry>(256);
		for (;;)
		{
			// The timeout makes the loop check the backlog once a second even without a signal.
			LogWriter._signal.WaitOne(1000);
			try
			{
				object backlog = LogWriter._backlog;
				lock (backlog)
				{
					// The continue still runs the finally block, which clears the local list.
					if (LogWriter._backlog.Count == 0)
					{
						continue;
					}
					list.AddRange(LogWriter._backlog);
					LogWriter._backlog.Clear();
				}
				LogEntry[] array = list.ToArray();
				EventHandler<LogEntriesEventArgs> handler = LogWriter.EntriesWritten;
				bool flag4 = handler == null;
				if (!flag4)
				{
					handler(null, new LogEntriesEventArgs(array));
				}
				// Handlers run before the file write and still receive entries when file logging
				// is turned off.
				LogWriter.WriteEntries(array);
			}
			catch (Exception e)
			{
				// Any failure is swallowed so the loop keeps running, and the batch that was taken
				// is not put back.
				ErrorLog.IgnoreException(e);
			}
			finally
			{
				list.Clear();
			}
		}
	}

	private static void WriteEntries(LogEntry[] lineItems)
	{
		bool flag = !AppSettings.Instance.Secondary.FileLogEnabled;
		if (!flag)
		{
			bool flag2 = lineItems == null || lineItems.Length == 0;
			if (!flag2)
			{
				StringBuilder stringBuilder = new StringBuilder(lineItems.Length * 128);
				for (int i = 0; i < lineItems.Length; i++)
				{
					stringBuilder.AppendLine(lineItems[i].ToString());
				}
				string data = stringBuilder.ToString();
				string path = LogWriter.GetLogFilePath(DateTime.Now);
				lock (LogWriter._lock)
				{
					// Older failed chunks are written first. If one still fails, the new chunk is
					// queued behind it and writing stops, so chunks keep their order, all going to
					// the current time's path.
					while (LogWriter._queue.Count > 0)
					{
						bool written = LogWriter.AppendToFile(path, LogWriter._queue.Peek());
						if (!written)
						{
							LogWriter._queue.Enqueue(data);
							return;
						}
						LogWriter._queue.Dequeue();
					}
					bool written2 = LogWriter.AppendToFile(path, data);
					if (!written2)
					{
						LogWriter._queue.Enqueue(data);
					}
				}
			}
		}
	}

	private static bool AppendToFile(string path, string data)
	{
		bool result;
		try
		{
			// FileShare.ReadWrite lets other handles stay open while appending, and
			// UTF8Encoding(false) writes no byte order mark.
			using (FileStream fileStream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
			{
				using (StreamWriter streamWriter = new StreamWriter(fileStream, new UTF8Encoding(false)))
				{
					streamWriter.Write(data);
				}
			}
			result = true;
		}
		catch
		{
			result = false;
		}
		return result;
	}

	private static void EnqueueEntry(LogEntry line)
	{
		LogWriter.EnqueueEntries(new LogEntry[]
		{
			line
		});
	}

	public static void EnqueueEntries(LogEntry[] lines)
	{
		object obj = LogWriter._backlog;
		lock (obj)
		{
			// Brief drops summary entries, WarningsAndErrors keeps only levels 2 and 3, and any
			// other verbosity keeps everything.
			if (AppSettings.Instance.Secondary.IsBrief)
			{
				LogWriter._backlog.AddRange(from Q in lines
				where !Q.IsSummary
				select Q);
			}
			else
			{
				if (AppSettings.Instance.Secondary.IsWarningsAndErrors)
				{
					LogWriter._backlog.AddRange(from Q in lines
					where Q.IsWarningOrError
					select Q);
				}
				else
				{
					LogWriter._backlog.AddRange(lines);
				}
			}
		}
		LogWriter._signal.Set();
	}

	public static void LogVerbose(string information)
	{
		LogWriter.EnqueueEntry(new LogEntry(0, information));
	}

	public static void LogWarning(string information)
	{
		LogWriter.EnqueueEntry(new LogEntry(2, information));
	}

	public static void LogError(string information)
	{
		// Errors also go to EventLogger; a failure there is ignored so the entry is still queued.
		try
		{
			EventLogger.LogError(information);
		}
		catch
		{
		}
		LogWriter.EnqueueEntry(new LogEntry(3, information));
	}

	public static void LogSummary(string info)
	{
		LogWriter.EnqueueEntry(new LogEntry(1, info));
	}

	private static readonly object _lock;

	private static readonly AutoResetEvent _signal;

	private static readonly List<LogEntry> _backlog;

	private static readonly string _processName;

	private static readonly Queue<string> _queue;
}
