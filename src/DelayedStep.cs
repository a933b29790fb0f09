using System.Threading;

internal sealed partial class DelayedStep : ConnectionChecker
{
    protected override string Label()
    {
        return string.Concat(new string[]
        {
            ResourceLoader.LookupString(59183), SourceName,
            ResourceLoader.LookupString(59145), BucketName,
            ResourceLoader.LookupString(59383), this.Endpoint.Address,
            ResourceLoader.LookupString(59378)
        });
    }

    public override void Execute()
    {
        Thread.Sleep(this.delay);
        base.Execute();
    }
}
