using System;
using System.IO;

internal sealed class ImportCommand : Command
{
    public override string CommandName => StringTable.bi(44057);

    protected override void PrintUsage()
    {
        Log.d(string.Concat(new string[]
        {
            StringTable.bi(44082), this.CommandName, StringTable.bi(44180), this.y(StringTable.bi(44186)),
            StringTable.bi(44494), b_,
            StringTable.bi(41635), b_,
            StringTable.bi(55403), b_,
            StringTable.bi(57285), b_,
            StringTable.bi(57223), b_,
            StringTable.bi(53489), b_,
            StringTable.bi(53075), b_,
            StringTable.bi(53039)
        }));
    }

    private ValueSetting ReadCacheSettings(string[] args)
    {
        string value = base.a(args);
        if (value == null)
        {
            return new ValueSetting() { bsh = false };
        }
        return ValueSetting.c(value);
    }

    private RuleSet[] ReadRules(string[] args, out uint error)
    {
        error = 0u;
        string path = this.b(args, StringTable.bi(53230));
        if (path == null)
        {
            return new RuleSet[0];
        }

        if (string.IsNullOrWhiteSpace(path))
        {
            ErrorReporter.l(StringTable.bi(53246));
            error = 87u;
            return new RuleSet[0];
        }

        if (!File.Exists(path))
        {
            ErrorReporter.l(StringTable.bi(53162) + path);
            error = 87u;
            return new RuleSet[0];
        }

        try
        {
            return RuleSet.c(File.ReadAllText(path));
        }
        catch (Exception e)
        {
            ErrorReporter.l(StringTable.bi(49225) + e.Message);
            error = 87u;
            return new RuleSet[0];
        }
    }

    protected override uint Priority => 5u;

    protected override uint Execute(string[] args)
    {
        bool wait;
        if (!this.c(args, out wait))
        {
            return 87u;
        }

        System.Nullable<bool> singleThreadedOperation;

        if (!this.d(args, out singleThreadedOperation))
        {
            return 87u;
        }

        if (args[4].IndexOfAny(new[] { '*', '?' }) > -1)
        {
            ErrorReporter.l(StringTable.bi(49183));
            return 87u;
        }

        var context = new CommandContext();
        context.e = args[3].TrimEnd('\\', '\"');
        context.f = args[4].TrimEnd('\\', '\"');
        context.g = this.ReadCacheSettings(args);

        uint error;
        context.h = this.ReadRules(args, out error);

        if (error != 0u)
        {
            return error;
        }

        context.g.d = singleThreadedOperation.GetValueOrDefault();
        return this.e(context, false, wait);
    }
}
