using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

sealed class WatchCommand : CommandBase
{
    public override string Description => Localizer.GetString(10765);

    protected override uint ExitCode => 4;

    protected override void PrintUsage()
    {
        Output.WriteHelp(
            Localizer.GetString(10870) + Description + Localizer.GetString(10847) + CreateSwitchParameterHelpText(Localizer.GetString(10826)) +
                Localizer.GetString(10915) + Text.Quote(Description) + Localizer.GetString(11087) + StartIndentedLine +
                Localizer.GetString(11250) + Text.Quote(Description) + Localizer.GetString(11222) + StartIndentedLine +
                Localizer.GetString(11211) + Text.Quote(Description) + Localizer.GetString(11289) + StartIndentedLine +
                Localizer.GetString(11377) + Text.Quote(Description) + Localizer.GetString(11352) + StartIndentedLine +
                Localizer.GetString(11442));
    }

    protected override uint Execute(string[] param)
    {
        GlobSpec spec = new GlobSpec(param[3]);
        List<ChangeRecord> failures = new List<ChangeRecord>();
        OperationEvents.Failed += (sender, e) => failures.Add(e.Record);

        //use an event for thread notification
        AutoResetEvent done = new AutoResetEvent(false);
        WatchRequest request = new WatchRequest { Completed = (sender, e) => done.Set() };

        if (spec.IsBucket)
        {
            if (!Operations.ApplyToBucket(spec, new ConfirmHandler(Confirm), request))
                done.Set();
        }
        else
            Watch(spec, done, request);

        done.WaitOne();
        if (failures.Count > 0)
            this.ShowFailures(failures.ToArray(), Localizer.GetString(11422), record =>
                Localizer.GetString(11720) + record.Bucket + Localizer.GetString(11792) + record.Key + Localizer.GetString(11806) + record.ErrorMessage + Localizer.GetString(11778));

        return failures.Count > 0 ? 31u : 0u;
    }

    private static void Watch(GlobSpec spec, AutoResetEvent done, WatchRequest request)
    {
        int wildcard = spec.Path.IndexOfAny(new[] { '*', '?' });
        if (wildcard < 0)
        {
            Operations.Apply(spec.Bucket, new[] { new FileItem(spec.Key) }, null, false, false);
            return;
        }

        string prefix = spec.Path.Substring(0, wildcard);
        string delimiter = string.IsNullOrEmpty(prefix) ? Localizer.GetString(11674) : null;
        PathPattern pattern = new PathPattern(spec.Path.TrimEnd(Localizer.GetString(11674)[0]));
        bool allMatched = true;

        WatchSession session = new WatchSession(spec.Bucket, prefix, delimiter)
        {
            ResultsReceived = (sender, e) =>
            {
                FileItem[] items = e.Listing.Items.Where(item => pattern.IsMatch(item.Path)).ToArray();
                allMatched &= items.Any();
                Operations.Apply(spec.Bucket, items, request, false, false);
            },
            Finished = (sender, e) =>
            {
                if (!allMatched)
                {
                    Output.WriteWarning(Localizer.GetString(11884) + spec.Path + Localizer.GetString(11953));
                    done.Set();
                }
            }
        };

        if (!Validator.Check(session))
            Output.WriteWarning(Localizer.GetString(11791) + session.ErrorMessage + Localizer.GetString(11956));
    }

    private static bool Confirm(object sender, PromptInfo info)
    {
        Thread.Sleep(1000);
        string message = Config.Current.Specs.Contains(info.Spec)
            ? string.Format(Localizer.GetString(12088), info.Spec)
            : string.Format(Localizer.GetString(11937), info.Spec);

        Output.WriteWarning(Localizer.GetString(8693) + message + Localizer.GetString(8981));
        Console.Write(Localizer.GetString(8623));
        return Localizer.GetString(8991) == Console.ReadLine()?.Trim('\'').ToLower();
    }
}
