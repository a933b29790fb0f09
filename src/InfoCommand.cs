internal sealed class InfoCommand : TaskCommandBase
{
	public override string CommandName => StringTable.Get(28192);

	protected override void Execute() =>
		Logger.Log(string.Concat(new string[]
		{
			StringTable.Get(28661), GetUsageHelpString(StringTable.Get(28603)), StringTable.Get(28572),
			CLI_UTILITY_NAME, StringTable.Get(27319), CLI_UTILITY_NAME, StringTable.Get(27288),
			CLI_UTILITY_NAME, StringTable.Get(25624)
		}));

	protected override uint MinimumArgCount => 4u;

	protected override uint Invoke(string[] args)
	{
		TaskDefinition task;
		if (!TaskStore.TryLoad(args[3], out task))
		{
			return 87u;
		}

		if (args.Length > 4)
		{
			task = WithSettings(task, TaskSettings.Parse(args[4]));
		}

		ConsoleLog.Info(StringTable.Get(26109) + task.Describe());
		return RunTask(task, true);
	}

	private static TaskDefinition WithSettings(TaskDefinition task, TaskSettings settings) =>
		new TaskDefinition
		{
			Id = task.Id,
			Name = task.Name,
			Source = task.Source,
			Destination = task.Destination,
			Settings = settings,
			Filters = task.Filters,
		};
}
