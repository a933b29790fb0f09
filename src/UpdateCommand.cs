using cylelin.lib;

/// <summary>
/// Changes the permissions of one existing transfer definition and keeps all its other fields.
/// </summary>
internal sealed class UpdateCommand : ArgumentParser {
    /// <inheritdoc />
    public override string Name {
        get { return ResourceLoader.LookupString(21654); }
    }

    /// <inheritdoc />
    protected override void PrintUsage() {
        ConsoleWriter.WriteMarkup(ResourceLoader.LookupString(21659) + this.FormatUsage(ResourceLoader.LookupString(21341))
            + ResourceLoader.LookupString(21498) + Separator + ResourceLoader.LookupString(20014)
            + Separator + ResourceLoader.LookupString(19973) + Separator + ResourceLoader.LookupString(20194)
            + Separator + ResourceLoader.LookupString(20163) + Separator + ResourceLoader.LookupString(20120));
    }

    /// <inheritdoc />
    protected override uint RequiredArgumentCount => 4;

    /// <inheritdoc />
    protected override uint Execute(string[] args) {
        if (!this.TryParseBoolFlag(args, out bool noConfirm)) {
            return 87;
        }

        if (!this.TryParseNullableFlag(args, out bool? isPublic)) {
            return 87;
        }

        // The lookup has to resolve to exactly one definition; otherwise the command stops with
        // code 87.
        if (!ItemSearch.TryFindSingle(args[3], out ResultRecord record)) {
            return 87;
        }

        string permissionFile = this.FindValue(args);
        // A permission file replaces the permissions as a whole; without one, a clone keeps the
        // edit away from the stored record's options.
        EntryAttributes perm = permissionFile != null ? EntryAttributes.FromFile(permissionFile) : record.options.Clone();
        // If no public flag is given, the current public setting is kept.
        perm.IsPublic = isPublic ?? record.options.IsPublic;

        record = UpdateCommand.WithPermissions(record, perm);
        LogWriter.LogVerbose(ResourceLoader.LookupString(19817) + record.ToQueryString());

        return this.ProcessItem(record, true, noConfirm);
    }

    /// <summary>
    /// Builds a new record rather than changing the fetched one, copying every field except
    /// options.
    /// </summary>
    private static ResultRecord WithPermissions(ResultRecord record, EntryAttributes perm) {
        return new ResultRecord {
            machineName = record.machineName,
            product = record.product,
            category = record.category,
            primaryKey = record.primaryKey,
            secondaryKey = record.secondaryKey,
            options = perm,
            items = record.items,
        };
    }
}
