/*
 * Lazily builds a single shared instance that maps the four log levels 0 to 3 to display names
 * loaded from resources, which LogEntry.ToString uses.
 */
using System;
using System.Collections.Generic;

internal sealed class LogLevelNames : CaseAwareMap<int>
{
	public static LogLevelNames Instance
	{
		get
		{
			return LogLevelNames._instance.Value;
		}
	}

	/// <summary>
	/// -1 lies outside the mapped levels 0 to 3.
	/// </summary>
	private LogLevelNames() : base(new Dictionary<int, string>
	{
		{
			0,
			ResourceLoader.LookupString(64871)
		},
		{
			1,
			ResourceLoader.LookupString(64879)
		},
		{
			2,
			ResourceLoader.LookupString(64877)
		},
		{
			3,
			ResourceLoader.LookupString(64800)
		}
	}, -1, null)
	{
	}

	private static readonly Lazy<LogLevelNames> _instance = new Lazy<LogLevelNames>(() => new LogLevelNames());
}
