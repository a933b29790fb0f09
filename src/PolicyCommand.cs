using System;
using System.IO;
using System.Linq;

internal sealed class PolicyCommand : TaskCommandBase
{
	public override string CommandName => StringTable.Get(29029);

	protected override void Execute() =>
		Logger.Log(string.Concat(new string[]
		{
			StringTable.Get(28964), ((ICommand)this).CommandName, StringTable.Get(28957), GetUsageHelpString(StringTable.Get(28951)),
			StringTable.Get(29369), CLI_UTILITY_NAME, StringTable.Get(28338), CLI_UTILITY_NAME,
			StringTable.Get(28281), CLI_UTILITY_NAME, StringTable.Get(28215), CLI_UTILITY_NAME,
			StringTable.Get(27154), CLI_UTILITY_NAME, StringTable.Get(3151)
		}));

	private TaskSettings ParseSettings(string[] args)
	{
		string value = FindSettingsArgument(args);
		if (value == null)
		{
			return new TaskSettings { Enabled = false };
		}

		return TaskSettings.Parse(value);
	}

	private static string FindSettingsArgument(string[] args) =>
		args.Skip(5).FirstOrDefault(_ => !IsNamedOption(_));

	private static bool IsNamedOption(string arg) =>
		arg.Contains(StringTable.Get(3066));

	private TaskFilter[] LoadFilters(string[] args, out uint rc)
	{
		rc = 0u;

		string path = GetOptionValue(args, StringTable.Get(3036));
		if (path == null)
		{
			return new TaskFilter[0];
		}

		if (string.IsNullOrWhiteSpace(path))
		{
			ConsoleLog.Error(StringTable.Get(2992));
			rc = 87u;
			return new TaskFilter[0];
		}

		if (!File.Exists(path))
		{
			ConsoleLog.Error(StringTable.Get(263) + path);
			rc = 87u;
			return new TaskFilter[0];
		}

		try
		{
			return TaskFilter.ParseAll(File.ReadAllText(path));
		}
		catch (Exception ex)
		{
			ConsoleLog.Error(StringTable.Get(674) + ex.Message);
			rc = 87u;
			return new TaskFilter[0];
		}
	}

	private static string GetOptionValue(string[] args, string name)
	{
		string prefix = name + StringTable.Get(594);

		return args.Skip(5)
			.Where(_ => _.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
			.Select(_ => _.Substring(prefix.Length))
			.FirstOrDefault();
	}

	protected override uint MinimumArgCount => 5u;

	protected override uint Invoke(string[] args)
	{
		if (args[4].IndexOfAny(new char[] { '*', '?' }) > -1)
		{
			ConsoleLog.Error(StringTable.Get(792));
			return 87u;
		}

		var task = new TaskDefinition();
		task.Source = args[3].TrimEnd(new char[] { '\\', '"' });
		task.Destination = args[4].TrimEnd(new char[] { '\\', '"' });
		task.Settings = ParseSettings(args);

		uint rc;
		task.Filters = LoadFilters(args, out rc);

		if (rc != 0u)
		{
			return rc;
		}

		return RunTask(task, false);
	}
}
