using System;
using System.Collections.Generic;
using System.Linq;
using Action = cylelin.cli.Action;

abstract class CommandBase<T> : Command
{
    protected abstract string CommandName { get; }

    protected abstract string Description { get; }

    public abstract string ReadValue(T target);

    public abstract void WriteValue(T target, string value);

    protected abstract uint ExecuteAction(Action action, string[] args);

    protected override void PrintUsage()
    {
        ConsoleWriter.WriteMarkup(string.Empty +
            ResourceLoader.LookupString(28765) + FullCommand + ResourceLoader.LookupString(28726) +
            FormatUsage(ResourceLoader.LookupString(28721) + CommandName) +
            ResourceLoader.LookupString(28730) + Description +
            ResourceLoader.LookupString(28708) + FullCommand + ResourceLoader.LookupString(28726) +
            FormatUsage(ResourceLoader.LookupString(28713)) +
            ResourceLoader.LookupString(28693));
    }

    public override uint Execute(string[] args)
    {
        if (!IsParametersCountValid(args, 3))
        {
            return 160;
        }

        var action = ActionLookup.Instance[args[2]];

        if (action == Action.Unknown)
        {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(28688));
            return 22;
        }

        return ExecuteAction(action, args);
    }
}

abstract class FilteredCommandBase<T> : Command
{
    public CommandBase2 Owner;

    protected abstract uint ExecuteItems(T[] items, string[] args);

    protected override CommandBase2 Definition { get { return Owner; } }

    public override uint Execute(string[] args)
    {
        var commands = Definition.Subcommands.Where(IsSibling).ToArray();
        return ExecuteItems(commands.Cast<T>().ToArray(), args);
    }

    private bool IsSibling(Command command)
    {
        return command is T && Name != command.Name;
    }
}

abstract class ItemCommandBase<T> : FilteredCommandBase<T>
{
    public override string Name { get { return ResourceLoader.LookupString(28757); } }
}

abstract class ParameterizedCommandBase<T> : FilteredCommandBase<T>
{
    protected abstract uint ExecuteWithOptions(T[] items, Dictionary<string, string> options);

    public override string Name { get { return ResourceLoader.LookupString(28753); } }

    protected override void PrintUsage()
    {
        Console.WriteLine(ResourceLoader.LookupString(28736) + Definition.Name + ResourceLoader.LookupString(28896) +
            ICommandHost.ExecutableName + ResourceLoader.LookupString(28838) + Definition.Name +
            ResourceLoader.LookupString(28837) + Name + ResourceLoader.LookupString(28835));
    }

    protected override uint ExecuteItems(T[] items, string[] args)
    {
        if (!IsParametersCountValid(args, 3))
        {
            return 160;
        }

        var commands = items.Cast<Command>().ToArray();

        var unknownOptions = StringExtensions.SplitCommas(args[2])
            .Select(option => option.Split('='))
            .Where(pair => pair.Length != 2 || !commands.Any(c => c.Name == pair[0]))
            .ToDictionary(pair => pair[0], pair => (object)(pair.Length > 1 ? pair[1] : string.Empty));

        if (unknownOptions.Any())
        {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(28510));
            Console.WriteLine(DictionaryExtensions.ToFormattedString<object>(unknownOptions, 2, true, ResourceLoader.LookupString(28390), null, false));
        }

        var options = StringExtensions.SplitCommas(args[2])
            .Select(option => option.Split('='))
            .Where(pair => pair.Length == 2 && commands.Any(c => c.Name == pair[0]))
            .ToDictionary(pair => pair[0], pair => pair[1]);

        if (!options.Any())
        {
            return 160;
        }

        return ExecuteWithOptions(items, options);
    }
}

abstract class SettingsCommandBase : CommandBase<AppSettings>
{
    protected override uint ExecuteAction(Action action, string[] args)
    {
        if (action == Action.Get)
        {
            Console.WriteLine(ReadValue(AppSettings.Instance));
            return 0;
        }

        if (action == Action.Set)
        {
            if (!IsParametersCountValid(args, 4))
            {
                return 160;
            }

            WriteValue(AppSettings.Instance, args[3]);
            AppSettings.Instance.WriteToDisk();
            OnSaved();
            return 0;
        }

        throw new Exception(ResourceLoader.LookupString(28640));
    }

    protected virtual void OnSaved()
    {
    }
}
