using System;

internal sealed class ModifyCommand : Command
{
    public override string CommandName => StringTable.bi(44347);

    protected override void PrintUsage()
    {
        Log.d(string.Concat(new string[]
        {
            StringTable.bi(41697), this.y(StringTable.bi(41822)),
            StringTable.bi(41768), b_,
            StringTable.bi(55330), b_,
            StringTable.bi(55495), b_,
            StringTable.bi(55526), b_,
            StringTable.bi(55429), b_,
            StringTable.bi(55484)
        }));
    }

    protected override uint Priority => 4u;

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

        CommandContext context;
        if (!ak.b(args[3], out context))
        {
            return 87u;
        }

        string cacheValue = this.a(args);
        ValueSetting settings = cacheValue != null ? ValueSetting.c(cacheValue) : context.g.a();
        settings.d = singleThreadedOperation.HasValue ? singleThreadedOperation.GetValueOrDefault() : context.g.d;

        context = WithSettings(context, settings);
        ErrorReporter.k(StringTable.bi(55659) + context.d());

        return this.e(context, true, wait);
    }

    private static CommandContext WithSettings(CommandContext source, ValueSetting settings)
    {
        return new CommandContext()
        {
            brq = source.brq,
            brr = source.brr,
            e = source.e,
            f = source.f,
            g = settings,
            h = source.h
        };
    }
}
