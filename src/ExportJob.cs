using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class ExportJob : ConsoleRunner
{
    public override string Name => ResourceLoader.LookupString(19957);

    protected override void PrintUsage()
    {
        string b = ResourceLoader.LookupString(19960) + this.Name + ResourceLoader.LookupString(19895) + this.FormatUsage(ResourceLoader.LookupString(19314)) + ResourceLoader.LookupString(18392) + Separator + ResourceLoader.LookupString(18110) + Separator + ResourceLoader.LookupString(32182) + Separator + ResourceLoader.LookupString(31786) + Separator + ResourceLoader.LookupString(31992);
        ConsoleWriter.WriteMarkup(b);
    }

    protected override uint RequiredArgumentCount => 5U;

    protected override uint Execute(string[] mainargs)
    {
        string path;
        string profilename;
        SplitTarget(mainargs[3], out path, out profilename);
        string[] args = LongPathFile.GetEntries(path, profilename);
        if (args.Length < 1)
        {
            LogWriter.LogVerbose(ResourceLoader.LookupString(31944));
            return 0U;
        }

        List<JobBase> actions = new List<JobBase>();
        AutoResetEvent completedEvent = new AutoResetEvent(false);
        AppEvents.OwnerChanged += (sender, e) => actions.Add(e.Job);
        BackgroundJobs.AllCompleted += (sender, e) => completedEvent.Set();
        ValidationCache.ResolverChanged += PromptOption;

        BucketEntry entry = new BucketEntry(mainargs[4]);
        BackgroundJobs.QueueJob(entry.Bucket, entry.Key, args, null, null);
        completedEvent.WaitOne();
        ValidationCache.ResolverChanged -= PromptOption;
        if (actions.Count > 0)
        {
            this.PrintList<JobBase>(actions.ToArray(), ResourceLoader.LookupString(31913), c => ResourceLoader.LookupString(21495) + c.JobId + ResourceLoader.LookupString(20020) + c.TargetPath + ResourceLoader.LookupString(20028) + c.ObjectKey + ResourceLoader.LookupString(20026) + c.ErrorMessage + ResourceLoader.LookupString(19780));
        }
        if (actions.Count <= 0)
        {
            return 0U;
        }
        return 31U;
    }

    private static void SplitTarget(string arg, out string outFile, out string outProfileName)
    {
        string text = arg.TrimEnd(new char[]
        {
         '\\',
         '\"'
        });
        if (LongPathFile.DirectoryExists(text))
        {
            outFile = text;
            outProfileName = ResourceLoader.LookupString(31550);
            return;
        }
        int num = text.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
        if (num > 1)
        {
            outFile = text.Substring(0, num);
            outProfileName = text.Substring(num + 1);
        }
        else
        {
            outFile = ResourceLoader.LookupString(31527);
            outProfileName = text;
        }
        if (outFile.EndsWith(ResourceLoader.LookupString(31506)))
        {
            outFile += ResourceLoader.LookupString(31504);
        }
    }
}
