/// <summary>
/// Listed by Program; nothing in the code says what this group holds, so it has no members.
/// </summary>
internal sealed class MiscCommands : CommandBase2
{
    public override string Name => nameof(MiscCommands);

    public override Command[] Subcommands => new Command[0];
}
