using System;
using System.Linq;

sealed class Program
{
    static int Main(string[] args)
    {
        var isCleanUp = args.Contains(ResourceLoader.LookupString(28272));
        var iRetCode = 0;

        try
        {
            if (EnumerableExtensions.IsNullOrEmpty(args))
            {
                PrintUsage();
                iRetCode = 160;
            }
            else
            {
                var cli = Commands.FirstOrDefault(c => c.Supports(args[0]));

                if (cli == null)
                {
                    ConsoleWriter.WriteWarning(ResourceLoader.LookupString(28201));
                    iRetCode = 87;
                }
                else
                {
                    cli.IsClean = isCleanUp;
                    iRetCode = (int)cli.Handle(args);
                }
            }
        }
        catch (Exception e)
        {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(28411) + (isCleanUp ? e.ToString() : e.Message) + ResourceLoader.LookupString(28411));
            iRetCode = 31;
        }

        return iRetCode;
    }

    static void PrintUsage()
    {
        string exeName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        ConsoleWriter.WriteMarkup(string.Empty +
            ResourceLoader.LookupString(28388) + exeName + ResourceLoader.LookupString(28376) +
            string.Join(ResourceLoader.LookupString(28023), Commands.Select(c => c.Name)) +
            ResourceLoader.LookupString(28016) + exeName + ResourceLoader.LookupString(27942)
        );
    }

    private static readonly CommandBase2[] Commands = new CommandBase2[]
    {
        new SettingsProvider(),
        new ModuleCatalog(),
        new StorageCommands(),
        new ProbeCommands(),
        new RegionCommands(),
        new MiscCommands(),
        new TagCommands(),
        new PolicyCommands(),
        new BrowserCommands(),
        new PageCommands(),
        new UserCommands(),
        new ListCommands(),
        new QuotaCommands(),
        new SyncCommands(),
        new BucketCommands()
    };
}
