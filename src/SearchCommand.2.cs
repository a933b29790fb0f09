using cylelin.lib;
using System;
using System.Collections.Generic;
using System.Linq;

sealed class SearchCommand : CommandBase
{
    public override string Description => Localizer.GetString(12792);

    protected override uint ExitCode => 4;

    protected override void PrintUsage()
    {
        Output.WriteHelp(
            Localizer.GetString(12819) + CreateSwitchParameterHelpText(Localizer.GetString(12959)) + Localizer.GetString(13046) + FilterHelpText +
                Localizer.GetString(13065) + StartIndentedLine +
                Localizer.GetString(13263) + StartIndentedLine +
                Localizer.GetString(13324) + FileKindSwitches.Names[FileKind.Deleted] + Localizer.GetString(8757) + StartIndentedLine +
                Localizer.GetString(8705) + FileKindSwitches.Names[FileKind.MinVersions].TrimEnd('n') + Localizer.GetString(8826) + StartIndentedLine +
                Localizer.GetString(8781) + StartIndentedLine +
                Localizer.GetString(8915));
    }

    private string FilterHelpText
    {
        get
        {
            int width = FileKindSwitches.Names.Values.Max(name => name.Length);
            return string.Join(Localizer.GetString(9008),
                ((BiMap<FileKind, string>)FileKindSwitches.Names).Keys.Select(kind =>
                    Localizer.GetString(13563) + FileKindSwitches.Names[kind].PadRight(width) + Localizer.GetString(13824) + FileKindHelp.Texts[kind]));
        }
    }

    protected override uint Execute(string[] param)
    {
        GetSwitchParametersFromArray(param, out GlobSpec spec, out FileKind kind, out int count);

        if (string.IsNullOrEmpty(spec.Bucket))
        {
            Logger.Log(Localizer.GetString(9021));
            return 87;
        }

        return Search(spec, kind, count);
    }

    private void GetSwitchParametersFromArray(string[] argument, out GlobSpec spec, out FileKind kind, out int count)
    {
        kind = FileKind.All;
        count = 0;
        spec = new GlobSpec(argument[3]);
        if (argument.Length <= 4)
            return;

        string name = argument[4], number = string.Empty;
        if (argument[4].Contains('='))
        {
            name = argument[4].Substring(0, argument[4].IndexOf('=') + 1) + Localizer.GetString(8977);
            number = argument[4].Substring(argument[4].IndexOf('=') + 1);
        }
        kind = FileKindSwitches.Names[name];
        int.TryParse(number, out count);
    }

    private uint Search(GlobSpec spec, FileKind kind, int count)
    {
        SelectedVerbosity = LogVerbosity.WarningsAndErrors;

        int wildcard = spec.Key.IndexOfAny(new[] { '*', '?' });
        string prefix = wildcard >= 0 ? spec.Key.Substring(0, wildcard) : spec.Key;
        PathPattern pattern = new PathPattern(wildcard >= 0 ? spec.Key : Localizer.GetString(8128));

        Console.WriteLine();
        FileWatcher watcher = new FileWatcher(spec.Bucket, prefix, null)
        {
            ResultsReceived = (sender, e) =>
                PrintGroups(kind, count, e.Result.Items.Where(group => pattern.IsMatch(group.Key)).ToArray())
        };

        if (!Validator.Check(watcher))
        {
            Output.WriteWarning(Localizer.GetString(5260) + watcher.ErrorMessage + Localizer.GetString(5332));
            return 31;
        }
        return 0;
    }

    private void PrintGroups(FileKind kind, int count, KeyValuePair<string, List<FileEntry>>[] groups)
    {
        foreach (KeyValuePair<string, List<FileEntry>> group in SelectGroups(kind, count, groups))
        {
            if (group.Value.Any())
                Console.WriteLine(Localizer.GetString(5405) + group.Key);

            int number = group.Value.Count;
            foreach (FileEntry entry in group.Value)
            {
                string label = string.Format(Localizer.GetString(5402), number--);
                if (entry.IsDeleteMarker)
                    label += Localizer.GetString(5382);
                else if (entry.IsLatest)
                    label += Localizer.GetString(5387);

                string details = string.Empty;
                if (!entry.IsDeleteMarker)
                    details = Localizer.GetString(5488) + entry.ETag + Localizer.GetString(1558) + ByteSize.Format(entry.Size) + Localizer.GetString(1563) + StorageClasses.Names[entry.StorageClass];

                Console.WriteLine(Localizer.GetString(1655) + label + string.Format(Localizer.GetString(1948), entry.LastModified) + details +
                    Localizer.GetString(2040) + entry.Owner.DisplayName + Localizer.GetString(2028) + entry.VersionId);
            }
        }
    }

    private IEnumerable<KeyValuePair<string, List<FileEntry>>> SelectGroups(FileKind kind, int count, KeyValuePair<string, List<FileEntry>>[] groups)
    {
        foreach (KeyValuePair<string, List<FileEntry>> group in groups)
        {
            List<FileEntry> entries = group.Value;
            switch (kind)
            {
                case FileKind.Deleted:
                    if (entries.First().IsDeleteMarker)
                        yield return group;
                    break;
                case FileKind.Versioned:
                    if (entries.Count() > 1)
                        yield return group;
                    break;
                case FileKind.Latest:
                    yield return new KeyValuePair<string, List<FileEntry>>(group.Key, entries.Where(entry => entry.IsLatest).ToList());
                    break;
                case FileKind.NonLatest:
                    yield return new KeyValuePair<string, List<FileEntry>>(group.Key, entries.Where(entry => !entry.IsLatest).ToList());
                    break;
                case FileKind.MinVersions:
                    if (entries.Count() >= count)
                        yield return group;
                    break;
                case FileKind.MaxVersions:
                    if (entries.Count() <= count)
                        yield return group;
                    break;
                default:
                    yield return group;
                    break;
            }
        }
    }
}
