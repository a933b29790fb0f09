/// <summary>
/// Lists the commands available to the command line tool.
/// </summary>
internal sealed class ModuleCatalog : CommandBase2
{
    public override string Name => ResourceLoader.LookupString(11788);

    /// <summary>
    /// Each read builds a new array of eleven fresh command instances, so separate reads never
    /// share command objects.
    /// </summary>
    public override Command[] Subcommands => new Command[]
    {
        new ExportJob(),
        new TransferCommand(),
        new SearchCommand(),
        new HelpCommand(),
        new ListCommand(),
        new DuplicateReportCommand(),
        new SearchCommand2(),
        new ImportCommand(),
        new UpdateCommand(),
        new ReverseSortCommand(),
        new ForwardSortCommand()
    };

    public ModuleCatalog()
    {
    }
}
