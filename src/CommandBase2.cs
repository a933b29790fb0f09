using System;
using System.Linq;

/// <summary>
/// A group of commands: args[1] picks the member that runs.
/// </summary>
internal abstract class CommandBase2 : ICommandHost
{
    public bool IsClean;

    public abstract Command[] Subcommands { get; }

    public uint Handle(string[] args)
    {
        var command = args.Length < 2 ? null : Subcommands.FirstOrDefault(c => c.Supports(args[1]));

        if (command == null)
        {
            Console.WriteLine(ExecutableName + " " + Name + " " + string.Join(" | ", Subcommands.Select(c => c.Name)));
            return 160U;
        }

        return command.Run(args);
    }
}
