using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class ProcessCommand : CommandBase
{
    public override string CommandName => StringTable.bi(55394);

    protected override void PrintUsage()
    {
        Log.d(string.Concat(new string[]
        {
            StringTable.bi(55778), this.CommandName, StringTable.bi(55701), this.y(StringTable.bi(53579)),
            StringTable.bi(52123), b_,
            StringTable.bi(52401), b_,
            StringTable.bi(52577), b_,
            StringTable.bi(52498), b_,
            StringTable.bi(52672)
        }));
    }

    protected override uint Priority => 5u;

    protected override uint Execute(string[] args)
    {
        string folder;
        string pattern;

        SplitPath(args[3], out folder, out pattern);

        string[] files = PathResolver.m(folder, pattern);
        if (files.Length < 1)
        {
            ErrorReporter.k(StringTable.bi(52729));
            return 0u;
        }

        var records = new List<Record>();
        AutoResetEvent completed = null;

        Watcher.bbl += (sender, e) => records.Add(e.a);
        completed = new AutoResetEvent(false);
        pu.bib += (sender, e) => completed.Set();
        ProcessEvents.a += new ProcessEvents.ExitHandler(CommandBase.v);

        var cache = new CacheSettings(args[4]);
        pu.a(cache.btp, cache.di_, files);
        completed.WaitOne();

        if (records.Count <= 0)
        {
            return 0u;
        }

        this.u<Record>(records.ToArray(), StringTable.bi(52767), record => string.Concat(new string[]
        {
            StringTable.bi(55725), record.bo_,
            StringTable.bi(55884), record.bl_,
            StringTable.bi(55890), record.bm_,
            StringTable.bi(55888), record.bs_,
            StringTable.bi(55912)
        }));

        return 31u;
    }

    private static void SplitPath(string path, out string folder, out string pattern)
    {
        string trimmed = path.TrimEnd('\\', '\"');
        if (PathResolver.e(trimmed))
        {
            folder = trimmed;
            pattern = StringTable.bi(53222);
            return;
        }

        int index = trimmed.LastIndexOf(Path.DirectorySeparatorChar);
        if (index > 1)
        {
            folder = trimmed.Substring(0, index);
            pattern = trimmed.Substring(index + 1);
        }
        else
        {
            folder = StringTable.bi(53220);
            pattern = trimmed;
        }

        if (folder.EndsWith(StringTable.bi(53218)))
        {
            folder = folder + StringTable.bi(53216);
        }
    }
}
