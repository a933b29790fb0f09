/*
 * Carries one batch of log entries to EntriesWritten event handlers.
 */
using System;

internal sealed class LogEntriesEventArgs : EventArgs
{
	public LogEntry[] Entries;

	public LogEntriesEventArgs(LogEntry[] entries)
	{
		this.Entries = entries;
	}
}
