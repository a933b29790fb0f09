using System;
using System.Linq;

/// <summary>
/// Base of every command: args[0] names the group, args[1] the command, its own arguments follow.
/// </summary>
internal abstract class Command : ICommandHost
{
    protected static readonly string Separator = Environment.NewLine;

    protected virtual string Label
    {
        get
        {
            return Name;
        }
    }

    /// <summary>
    /// The group that lists this command.
    /// </summary>
    protected virtual CommandBase2 Definition
    {
        get
        {
            return null;
        }
    }

    protected virtual uint RequiredArgumentCount
    {
        get
        {
            return 2U;
        }
    }

    protected string FullCommand
    {
        get
        {
            return ExecutableName + " " + (Definition == null ? string.Empty : Definition.Name + " ") + Name;
        }
    }

    protected virtual string FormatUsage(string text)
    {
        return text;
    }

    protected virtual void PrintUsage()
    {
        Console.WriteLine(FullCommand);
    }

    public void WriteUsage()
    {
        PrintUsage();
    }

    /// <summary>
    /// Too few arguments print the command's usage.
    /// </summary>
    protected bool IsParametersCountValid(string[] args, uint count)
    {
        if (args.Length >= count)
        {
            return true;
        }

        PrintUsage();
        return false;
    }

    public virtual uint Execute(string[] args)
    {
        PrintUsage();
        return 160U;
    }

    public virtual uint Run(string[] args)
    {
        if (!IsParametersCountValid(args, RequiredArgumentCount))
        {
            return 160U;
        }

        return Execute(args);
    }
}
