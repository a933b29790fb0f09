internal sealed class ForwardSortCommand : FileListCommand
{
    public override string Name => ResourceLoader.LookupString(4310);

    protected override uint Execute(string[] args) => Run(args, true);
}

internal sealed class ReverseSortCommand : FileListCommand
{
    public override string Name => ResourceLoader.LookupString(3415);

    protected override uint Execute(string[] args) => Run(args, false);
}
