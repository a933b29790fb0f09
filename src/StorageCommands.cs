/// <summary>
/// Command group named by a resource string that returns new subcommand instances on every
/// Subcommands read, setting itself as Owner of the show and apply commands.
/// </summary>
internal sealed class StorageCommands : CommandBase2
{
    public override string Name
    {
        get
        {
            return ResourceLoader.LookupString(19907);
        }
    }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new ThemeSetting(),
                new LanguageSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }
}
