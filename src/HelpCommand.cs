using System.Linq;

/// <summary>
/// Prints the usage of the command named in args[2], or of every command of the catalog.
/// </summary>
internal sealed class HelpCommand : Command
{
    protected override CommandBase2 Definition
    {
        get
        {
            return new ModuleCatalog();
        }
    }

    public override string Name
    {
        get
        {
            return "help";
        }
    }

    public override uint Execute(string[] args)
    {
        var commands = Definition.Subcommands.Where(c => !(c is HelpCommand)).ToArray();

        if (args.Length > 2)
        {
            commands = commands.Where(c => c.Supports(args[2])).ToArray();

            if (!commands.Any())
            {
                ConsoleWriter.WriteWarning("Unknown command: " + args[2]);
                return 87U;
            }
        }

        foreach (var command in commands)
        {
            command.WriteUsage();
        }

        return 0U;
    }
}
