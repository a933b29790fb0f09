using System;
using System.IO;
using cylelin.lib;

/// <summary>
/// Adds a transfer definition from a source and a destination path, with optional permission and
/// folder-mapping files.
/// </summary>
internal sealed class ImportCommand : ArgumentParser {
    /// <inheritdoc />
    public override string Name {
        get { return ResourceLoader.LookupString(8392); }
    }

    /// <inheritdoc />
    protected override void PrintUsage() {
        ConsoleWriter.WriteMarkup(ResourceLoader.LookupString(8355) + this.Name + ResourceLoader.LookupString(24411)
            + this.FormatUsage(ResourceLoader.LookupString(24385)) + ResourceLoader.LookupString(24491)
            + Separator + ResourceLoader.LookupString(23027) + Separator + ResourceLoader.LookupString(22988)
            + Separator + ResourceLoader.LookupString(22917) + Separator + ResourceLoader.LookupString(22599)
            + Separator + ResourceLoader.LookupString(22776) + Separator + ResourceLoader.LookupString(22701)
            + Separator + ResourceLoader.LookupString(22352));
    }

    /// <inheritdoc />
    protected override uint RequiredArgumentCount => 5;

    /// <inheritdoc />
    protected override uint Execute(string[] args) {
        // Both flag parsers report a malformed value as exit code 87, the same code used for every
        // argument error in this command.
        if (!this.TryParseBoolFlag(args, out bool noConfirm)) {
            return 87;
        }

        if (!this.TryParseNullableFlag(args, out bool? isPublic)) {
            return 87;
        }

        // A wildcard in the destination path is rejected here, before anything is read from disk.
        if (args[4].IndexOfAny(new[] { '*', '?' }) > -1) {
            LogWriter.LogWarning(ResourceLoader.LookupString(21789));
            return 87;
        }

        ResultRecord record = new ResultRecord();
        // Trailing backslashes and quotes are removed; a quoted path that ends in a backslash can
        // leave a stray quote behind.
        record.primaryKey = args[3].TrimEnd('\\', '"');
        record.secondaryKey = args[4].TrimEnd('\\', '"');
        record.options = this.TrySelectPremissionsFromFile(args);
        record.items = this.TrySelectMappingsFromFile(args, out uint errorCode);

        if (errorCode != 0) {
            return errorCode;
        }

        // When no public flag is given, the stored value is false.
        record.options.IsPublic = isPublic.GetValueOrDefault();
        return this.ProcessItem(record, false, noConfirm);
    }

    private EntryAttributes TrySelectPremissionsFromFile(string[] args) {
        string permissionFile = this.FindValue(args);

        if (permissionFile == null) {
            // With no permission file, permissions are stored but turned off.
            return new EntryAttributes{ Enabled = false };
        }

        return EntryAttributes.FromFile(permissionFile);
    }

    /// <summary>
    /// A missing option yields an empty array with code 0; a blank value, a missing file or a read
    /// or parse failure yields an empty array with code 87.
    /// </summary>
    private ConditionGroup[] TrySelectMappingsFromFile(string[] args, out uint errorCode) {
        ConditionGroup[] result = default(ConditionGroup[]);
        errorCode = 0;

        string directoryFile = this.FindValueWithPrefix(args, ResourceLoader.LookupString(22313));

        if (directoryFile == null) {
            return new ConditionGroup[0];
        }

        if (string.IsNullOrWhiteSpace(directoryFile)) {
            LogWriter.LogWarning(ResourceLoader.LookupString(22297));
            errorCode = 87;
            return new ConditionGroup[0];
        }

        if (!File.Exists(directoryFile)) {
            LogWriter.LogWarning($"Unable to find directory mapping file {directoryFile}");
            errorCode = 87;
            return new ConditionGroup[0];
        }

        try {
            result = ConditionGroup.LoadAll(File.ReadAllText(directoryFile));
        } catch (Exception ex) {
            LogWriter.LogWarning($"Unable to read directory mapping file {ex.Message}");
            errorCode = 87;
            result = new ConditionGroup[0];
        }

        return result;
    }
}
