using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class CopyFilesCommand : CommandBase {
    public override string Description {
        get {
            return StringTable.bi(40696);
        }
    }

    protected override void PrintUsage() {
        Log.d(string.Concat(StringTable.bi(40605), this.y(StringTable.bi(40797)), StringTable.bi(40735)));
    }

    protected override uint ExitCode {
        get {
            return 5u;
        }
    }

    protected override uint Execute(string[] args) {
        uint exitCode;
        CacheSettings source;
        string target;
        bool keepName, overwrite, recursive;
        if (!ParseArguments(args, out exitCode, out source, out target, out keepName, out overwrite, out recursive)) {
            return exitCode;
        }
        var addedItems = new List<Record>();
        Watcher.bbl += (sender, e) => addedItems.Add(e.a);
        var doneSignal = new AutoResetEvent(false);
        var options = new Listener { k = (sender, e) => doneSignal.Set() };
        Copy(source, target, keepName, overwrite, recursive, doneSignal, options);
        doneSignal.WaitOne();
        if (addedItems.Count <= 0) {
            return 0u;
        }
        this.u<Record>(addedItems.ToArray(), StringTable.bi(37476), FormatLabel);
        return 31u;
    }

    private static string FormatLabel(Record record) {
        return string.Concat(new string[] { StringTable.bi(37446), record.bl_, StringTable.bi(37388), record.bm_, StringTable.bi(37386), record.bs_, StringTable.bi(37560) });
    }

    private static bool ParseArguments(string[] args, out uint exitCode, out CacheSettings source, out string target, out bool keepName, out bool overwrite, out bool recursive) {
        exitCode = 0u;
        target = null;
        keepName = false;
        overwrite = false;
        recursive = false;
        source = new CacheSettings(args[3]);
        if (source.e) {
            Log.b(StringTable.bi(37701));
            exitCode = 87u;
            return false;
        }
        string value = args[4];
        if (string.IsNullOrEmpty(value)) {
            Log.b(StringTable.bi(37636));
            exitCode = 87u;
            return false;
        }
        keepName = value == StringTable.bi(37870);
        target = keepName ? null : value;
        overwrite = args.Contains(StringTable.bi(38688), StringComparer.OrdinalIgnoreCase);
        recursive = args.Contains(StringTable.bi(38717), StringComparer.OrdinalIgnoreCase);
        bool hasWildcard = source.di_.IndexOfAny(new char[] { '*', '?' }) >= 0;
        if (hasWildcard && !keepName) {
            Log.b(StringTable.bi(38861));
            exitCode = 87u;
            return false;
        }
        if (!hasWildcard && !keepName && string.IsNullOrEmpty(target)) {
            Log.b(StringTable.bi(34901));
            exitCode = 87u;
            return false;
        }
        return true;
    }

    private static void Copy(CacheSettings source, string target, bool keepName, bool overwrite, bool recursive, AutoResetEvent doneSignal, Listener options) {
        int wildcardIndex = source.di_.IndexOfAny(new char[] { '*', '?' });
        if (wildcardIndex >= 0) {
            CopyMatching(source, wildcardIndex, overwrite, recursive, doneSignal, options);
            return;
        }
        CopySingle(source, target, keepName, overwrite, recursive, doneSignal, options);
    }

    private static void CopySingle(CacheSettings source, string target, bool keepName, bool overwrite, bool recursive, AutoResetEvent doneSignal, Listener options) {
        if (keepName) {
            CopyFolder(source.btp, source.btq, null, name => name == source.btq, overwrite, recursive, doneSignal, options);
            return;
        }
        TransferQueue.a(source.btp, new CacheRow[] { new CacheRow(source.btq) { k = target } }, options, overwrite, recursive);
    }

    private static void CopyMatching(CacheSettings source, int wildcardIndex, bool overwrite, bool recursive, AutoResetEvent doneSignal, Listener options) {
        string prefix = source.di_.Substring(0, wildcardIndex);
        string delimiter = string.IsNullOrEmpty(prefix) ? StringTable.bi(35152) : null;
        var pattern = new PathMatcher(source.di_.TrimEnd(new char[] { StringTable.bi(35152)[0] }));
        CopyFolder(source.btp, prefix, delimiter, name => pattern.IsMatch(name), overwrite, recursive, doneSignal, options);
    }

    private static void CopyFolder(string sourcePath, string targetName, string delimiter, Func<string, bool> nameFilter, bool overwrite, bool recursive, AutoResetEvent doneSignal, Listener options) {
        bool anyCopied = false;
        var request = new FileRequest(sourcePath, targetName, delimiter) {
            bc = (sender, e) => {
                CacheRow[] rows = e.a.j.Where(entry => nameFilter(entry.bnv)).Select(entry => new CacheRow(entry)).ToArray();
                if (rows.Length != 0) {
                    TransferQueue.a(sourcePath, rows, options, overwrite, recursive);
                }
                anyCopied = rows.Length != 0;
            },
            fr = (sender, e) => {
                if (!anyCopied) {
                    Log.b(string.Concat(StringTable.bi(37677), targetName, StringTable.bi(37990)));
                    doneSignal.Set();
                }
            }
        };
        if (!EntryValidator.c(request)) {
            Log.b(string.Concat(StringTable.bi(47262), request.bs_, StringTable.bi(47604)));
            doneSignal.Set();
        }
    }
}

internal sealed class NameMapping : FieldMappingBase {
    public override string NameTitle {
        get {
            return StringTable.bi(37855);
        }
    }
    protected override string NameKey {
        get {
            return StringTable.bi(37868);
        }
    }
    protected override string NameSection {
        get {
            return StringTable.bi(37768);
        }
    }
    protected override string NameLabel {
        get {
            return StringTable.bi(37777);
        }
    }
    public override string ReadName(Item a) {
        return a.bn;
    }
    public override void WriteName(Item a, string b) {
        a.bn = b;
    }
}

internal sealed class KindMapping : FieldMappingBase {
    public override string KindTitle {
        get {
            return StringTable.bi(37945);
        }
    }
    protected override string KindKey {
        get {
            return StringTable.bi(38344);
        }
    }
    protected override string KindSection {
        get {
            return StringTable.bi(38477);
        }
    }
    protected override string KindLabel {
        get {
            return StringTable.bi(33616);
        }
    }
    public override string ReadKind(Item a) {
        return ValueMap.a[a.at.k];
    }
    public override void WriteKind(Item a, string b) {
        a.at.k = ValueMap.a[b];
    }
}

internal sealed class TypeMapping : FieldMappingBase {
    public override string TypeTitle {
        get {
            return StringTable.bi(38455);
        }
    }
    protected override string TypeKey {
        get {
            return StringTable.bi(33863);
        }
    }
    protected override string TypeSection {
        get {
            return StringTable.bi(33805);
        }
    }
    protected override string TypeLabel {
        get {
            return StringTable.bi(33850);
        }
    }
    public override string ReadType(Item a) {
        return ValueMap.a[a.t.k];
    }
    public override void WriteType(Item a, string b) {
        a.t.k = ValueMap.a[b];
    }
}

internal sealed class SizeMapping : SettingBase2 {
    public override string SizeTitle {
        get {
            return StringTable.bi(38657);
        }
    }
    protected override string SizeKey {
        get {
            return StringTable.bi(45583);
        }
    }
    protected override string SizeSection {
        get {
            return StringTable.bi(45746);
        }
    }
    protected override string SizeLabel {
        get {
            return StringTable.bi(46057);
        }
    }
    public override string ReadSize(Item a) {
        return a.u.i.ToString();
    }
    public override void WriteSize(Item a, string b) {
        a.u.i = int.Parse(b);
    }
}
