/*
 * Holds one log message with a numeric level and the local time it was created, and formats it as
 * one text line; LogWriter uses level 0 for verbose, 1 for summary, 2 for warning and 3 for error.
 */
using System;

internal sealed class LogEntry
{
	public bool IsWarningOrError
	{
		get
		{
			return this.Level == 2 || this.Level == 3;
		}
	}

	public bool IsSummary
	{
		get
		{
			return this.Level == 1;
		}
	}

	public LogEntry(int level, string message)
	{
		this.Level = level;
		this.Message = message;
	}

	private LogEntry()
	{
	}

	public override string ToString()
	{
		return ResourceLoader.LookupString(38120) + LogLevelNames.Instance[this.Level] + ResourceLoader.LookupString(38090) + string.Format(ResourceLoader.LookupString(33725), new object[]
		{
			this.Time.Year,
			this.Time.Month,
			this.Time.Day,
			this.Time.Hour,
			this.Time.Minute,
			this.Time.Second
		}) + this.Message;
	}

	public static LogEntry Empty = new LogEntry();

	public string Message = string.Empty;

	public int Level;

	/// <summary>
	/// The field initializer stamps the entry when it is constructed, so ToString shows creation
	/// time, not the time of the file write.
	/// </summary>
	private DateTime Time = DateTime.Now;
}
