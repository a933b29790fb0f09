/*
 * Implements the "listnodes" command: it searches the configured records with an optional pattern
 * and prints the matches as JSON.
 */
using System;
using System.Linq;
using System.Text;

internal sealed class SearchCommand2 : Command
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
            return "listnodes";
        }
    }

    protected override void PrintUsage()
    {
        ConsoleWriter.WriteMarkup("Tip: you may want to provide a custom regex to filter results (-Regex " + this.FormatUsage(ResourceLoader.LookupString(10141)) + ")" + Separator
            + ResourceLoader.LookupString(9958) + Separator + "If found, machtes are printed (one per line) in json format:"
            + Separator + "[{\"name\":\"AWS-ProdDataSet\",\"path:\\AWS\\AWS - Transfers\\AWS-ProdDataSet\"}]");
    }

    public override uint Execute(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // The pattern is the third argument when present, otherwise a resource default. When
        // nothing matches, Search has already warned and 87 is returned.
        ResultRecord[] matches = ItemSearch.Search(args.Length > 2 ? args[2] : ResourceLoader.LookupString(9598), false);
        if (!matches.Any())
        {
            return 87u;
        }
        Console.WriteLine();
        ItemSearch.PrintMatches(matches);
        return 0u;
    }
}
