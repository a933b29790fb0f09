using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using cylelin.lib;

namespace cylelin.lib
{
    internal enum TaskState
    {
        Queued = 0,
        Running = 1,
        Stopped = 2,
        Canceled = 3,
        Failed = 4,
        Succeded = 5,
        Unknown = 6
    }
}

internal sealed class AccountConfigCommand : Command
{
    public override string Name => "create";

    protected override void PrintUsage()
    {
        string text = string.Empty;
        text = text + "Usage: " + this.Highlight("cylelin-cli.exe create") + " -k ACCOUNT-TYPE -x ACCOUNT-NAME -u PROPERTIES\n\nCreates a new S3 account with the specified type, name and properties.\n" + CommonOptions + "  -x ACCOUNT-NAME,     Name of the account to be added to the list;\n  -u PROPERTIES        Comma-separated set of key=value properties of the account.\n  -k ACCOUNT-TYPE,      Specifies the account type. It must be one of Amazon S3 or a S3-compatible\n                       vendor - " + Enumerable.Aggregate<AccountType, string>(AccountNames.Types, "", this.AppendAccountType).TrimEnd(Array.Empty<char>());
        Logger.Info(text);
    }

    private void PrintAccountProperties(AccountType accountType)
    {
        Logger.Info(string.Concat(string.Empty, "Here are available pairs of properties for ", AccountNames.Names[accountType], " account type, note that Id and Secret are required;\nuse cylelin-cli.exe set-properties command to set same for the account after the account is created:\n", this.Highlight(string.Concat(((int)accountType).ToString(), ")  ")), "Id=XXX,Secret=XXX[,No-Encrypted=true|false][,NoDefaults=true|false]\n\nUse cylelin-cli.exe show-properties command to show full list of properties for ", AccountNames.Names[accountType], " account."));
        this.ShowProperties(accountType, new Property[1]);
    }

    public override uint Run(string[] args)
    {
        if (!this.HasArguments(args, 3u))
        {
            return 160u;
        }
        AccountType accountType = AccountLookup.ByName[args[2]];
        if (AccountType.Unknown == accountType)
        {
            Console.WriteLine("Unknown account type; use -k to specify a valid one");
            return 87u;
        }
        if (args.Length < 4)
        {
            this.PrintAccountProperties(accountType);
            return 160u;
        }
        Account account = Account.Create(accountType);
        if (null == account)
        {
            this.PrintAccountProperties(accountType);
            return 87u;
        }
        account.Name = args[3];
        account.Id = KeyStore.Instance.NewId();
        Dictionary<Property, string> dictionary = (args.Length > 4) ? this.ParseProperties(args[4], true) : new Dictionary<Property, string>();
        Property[] array = Command.RequiredProperties[accountType];
        for (int i = 0; i < array.Length; i++)
        {
            Property property = array[i];
            if (!dictionary.ContainsKey(property))
            {
                Logger.Error(string.Concat("Required property [", PropertyNames.Names[property], "] is not set; specify its value as ->>Key=XXXX<<-"));
                this.PrintAccountProperties(accountType);
                return 87u;
            }
        }
        this.ApplyProperties(dictionary, account);
        AccountManager.Add(account);
        if (dictionary.Keys.Contains(Property.IsCurrent) && bool.Parse(dictionary[Property.IsCurrent]))
        {
            AccountManager.Current = account;
            AccountManager.Save();
        }
        return 0u;
    }

    private string AppendAccountType(string text, AccountType accountType)
    {
        return string.Format("{0}{1}{2}: {3}, ", text, ((int)accountType < 10) ? "0" : "", (int)accountType, AccountNames.Names[accountType]);
    }
}
internal sealed class BatchConfigCommand : Command
{
    public override string Name => "set-properties";

    protected override void PrintUsage()
    {
        string text = string.Empty;
        text = text + "Usage: " + this.Highlight("cylelin-cli.exe set-properties") + " -a ACCOUNT-NAME -u PROPERTIES\n\nSet the properties for an account.\n\n" + CommonOptions + "  -a ACCOUNT-NAME,    Name of the account whose properties are to be set;\n  -u PROPERTIES       Comma-separated set of key=value account properties of form Key=Value\n                      With exception of authentication keys, all properties are optional (e.g. NoDefaults=1).";
        Logger.Info(text);
    }

    private void PrintAccountHelp(Account account, string accountName)
    {
        AccountType accountType = account.Type;
        Logger.Info(string.Concat(string.Empty, "Use cylelin-cli.exe set-properties -a ", account.Name, " -u Id=", this.Highlight(string.Concat(accountName, ",Secret=XXXX")), " command to set same for ", AccountNames.Names[accountType], "."));
        System.Console.WriteLine(string.Concat("Use -k parameter to specify ", AccountNames.Names[accountType], " properties:"));
        this.PrintProperties(Command.RequiredProperties[accountType].Concat(Command.OptionalProperties[accountType]).ToArray());
    }

    public override uint Run(string[] args)
    {
        if (!this.HasArguments(args, 3u))
        {
            return 160u;
        }
        if (!AccountRepository.TryFind(args[2], out Account account))
        {
            return 87u;
        }
        if (args.Length < 4)
        {
            this.PrintAccountHelp(account, args[2]);
            return 160u;
        }
        this.ApplyProperties(this.ParseProperties(args[3], true), account);
        if (!AccountRepository.TryLoad("", out Account[] accounts, false))
        {
            return 87u;
        }
        Account[] updated = accounts.Select((Account item) => (item.Id == account.Id) ? account : item).ToArray();
        AccountManager.SaveAll(updated);
        return 0u;
    }
}
internal sealed class TransferCommand : ThreadedCommand
{
    public override string Name => "move";

    protected override void PrintUsage()
    {
        Logger.Info("Usage: " + this.Highlight("cylelin-cli.exe move") + " -s SOURCE [-d DESTINATION] [-n TARGET-NAME]\n                    [-b BUCKET] [-i | -f] [-r] [-w] [-p]\n\nMove (rename) objects within a bucket or move them to another bucket.\n\nRemote S3 to Remote S3\nS3S3 mode supports every possible mode. Absent SOURCE is considered as top prefix. Please be careful when working with this mode\nbecause it will remove all remote files and folders that match inclusion mask(s).\n  -s SOURCE,           Source{Bucket}/Prefix/[Filename.ext|Pattern|File_Mask] For example:\n                       MyBucket1/folder_to_move/*.js|*.pl files to move from MyBucket1/folder_to_move folder\n                       MyBucket1/folder1/folder2    all files in folder2 to move\n                       MyBucket1/folder/            all files in folder to move\n                       MyBucket1/myFile.zip         individual file to move\n  -b BUCKET,           Bucket to get source file or folder \n                       move local sources to some additional place (your bucket);\n  -d DESTINATION,      Destination/[Path/] for example: MyBucket/firstFolder/secondFolder/\n                       Path and file name are optional. If absent then file(s) will be moved to the root of the bucket;;\n  -n TARGET-NAME,      New name for file to move. If source is a group of files then this parameter is ignored;\n  -i, --include        Include mask rule for files, for example *.js|*.pl to look for cases-insensitive;\n  -f, --force          Exclude mask rule for files, for example *.js|*.pl to look for cases-sensitive.\n  -r                   traverse atop sub-directories while scanning files and folders;\n  -w                   whether to indicate progress of the process visually;\n  -p                   Whether to enforce file visibility to be Public or not;\n  -d is merely optional when folders are to be moved to the root of bucket");
    }

    protected override uint RequiredArgumentCount => 5u;

    protected override uint Run(string[] args)
    {
        if (!TryParseArguments(args, out uint code, out PathSpec source, out string targetName, out bool listSource, out bool showProgress, out bool recursive))
        {
            return code;
        }
        List<StorageItem> failedItems = new List<StorageItem>();
        TransferEvents.ItemFailed += (object sender, ItemEventArgs e) => failedItems.Add(e.Item);
        AutoResetEvent done = new AutoResetEvent(initialState: false);
        TransferSession session = new TransferSession
        {
            Completed = (object sender, CompletedEventArgs e) => done.Set()
        };
        StartTransfer(source, targetName, listSource, showProgress, recursive, done, session);
        done.WaitOne();
        if (failedItems.Count > 0)
        {
            this.PrintItems(failedItems.ToArray(), "Single File", (StorageItem item) => $"PUT [{item.Bucket}{item.Key}{item.Status}] [OK]");
        }
        return (failedItems.Count <= 0) ? 0u : 31u;
    }

    private static bool TryParseArguments(string[] args, out uint code, out PathSpec source, out string targetName, out bool listSource, out bool showProgress, out bool recursive)
    {
        code = 0u;
        targetName = null;
        listSource = false;
        showProgress = false;
        recursive = false;
        source = new PathSpec(args[3]);
        if (source.IsFolder)
        {
            Logger.Error("Must specify source bucket for folder move");
            code = 87u;
            return false;
        }
        string text = args[4];
        if (string.IsNullOrEmpty(text))
        {
            Logger.Error("Missing delete timeout period");
            code = 87u;
            return false;
        }
        listSource = text == "a";
        targetName = (listSource ? null : text);
        showProgress = Enumerable.Contains(args, "-w", StringComparer.OrdinalIgnoreCase);
        recursive = Enumerable.Contains(args, "-r", StringComparer.OrdinalIgnoreCase);
        bool hasWildcard = source.Path.IndexOfAny(new char[2] { '*', '?' }) >= 0;
        if (hasWildcard && !listSource)
        {
            Logger.Error("ERROR: Source must be set");
            code = 87u;
            return false;
        }
        if (!hasWildcard && !listSource && string.IsNullOrEmpty(targetName))
        {
            Logger.Error("ERROR: Target delete timeout must be set to a or higher or higher values.");
            code = 87u;
            return false;
        }
        return true;
    }

    private static void StartTransfer(PathSpec source, string targetName, bool listSource, bool showProgress, bool recursive, AutoResetEvent done, TransferSession session)
    {
        int num = source.Path.IndexOfAny(new char[2] { '*', '?' });
        if (num < 0)
        {
            MoveSingle(source, targetName, listSource, showProgress, recursive, done, session);
        }
        else
        {
            MoveMatching(source, num, showProgress, recursive, done, session);
        }
    }

    private static void MoveSingle(PathSpec source, string targetName, bool listSource, bool showProgress, bool recursive, AutoResetEvent done, TransferSession session)
    {
        if (listSource)
        {
            MoveListed(source.Bucket, source.Key, null, (string name) => name == source.Key, showProgress, recursive, done, session);
        }
        else
        {
            TransferService.Move(source.Bucket, new TransferRequest[1]
            {
                new TransferRequest(source.Key)
                {
                    TargetName = targetName
                }
            }, session, showProgress, recursive);
        }
    }

    private static void MoveMatching(PathSpec source, int wildcardIndex, bool showProgress, bool recursive, AutoResetEvent done, TransferSession session)
    {
        string text = source.Path.Substring(0, wildcardIndex);
        string text2 = (string.IsNullOrEmpty(text) ? "/" : null);
        GlobPattern pattern = new GlobPattern(source.Path.TrimEnd(new char[1] { '/' }));
        MoveListed(source.Bucket, text, text2, (string name) => pattern.IsMatch(name), showProgress, recursive, done, session);
    }

    private static void MoveListed(string bucket, string prefix, string delimiter, System.Func<string, bool> filter, bool showProgress, bool recursive, AutoResetEvent done, TransferSession session)
    {
        bool found = false;
        TransferJob job = new TransferJob(bucket, prefix, delimiter)
        {
            ListCompleted = (object sender, ResultEventArgs e) =>
            {
                TransferRequest[] requests = e.Result.Objects.Where((RemoteObject item) => filter(item.Key)).Select((RemoteObject item) => new TransferRequest(item)).ToArray();
                if (requests.Length != 0)
                {
                    TransferService.Move(bucket, requests, session, showProgress, recursive);
                }
                found = requests.Length != 0;
            },
            Finished = delegate
            {
                if (!found)
                {
                    Logger.Error("ERROR: Nothing to move in \"" + prefix + "\".");
                    done.Set();
                }
            }
        };
        if (!JobValidator.TryStart(job))
        {
            Logger.Error("ERROR: Bucket \"" + job.BucketName + "\" does not exist.");
            done.Set();
        }
    }
}
internal sealed class NameSetting : TextSettingBase
{
    public override string Name => "enabled";

    protected override string Title => "enabled";

    protected override string ArgumentName => "string";

    protected override string Hint => "Flag, specifying whether to continue sending failed batches";

    public override string ReadValue(ConfigEntry entry)
    {
        return entry.Name;
    }

    public override void WriteValue(ConfigEntry entry, string value)
    {
        entry.Name = value;
    }
}
internal sealed class AclSetting : TextSettingBase
{
    public override string Name => "timeout";

    protected override string Title => "mm";

    protected override string ArgumentName => "string";

    protected override string Hint => "Request timeout";

    public override string ReadValue(ConfigEntry entry)
    {
        return LookupTable.Values[entry.Acl.Value];
    }

    public override void WriteValue(ConfigEntry entry, string value)
    {
        entry.Acl.Value = LookupTable.Values[value];
    }
}
internal sealed class StorageClassSetting : TextSettingBase
{
    public override string Name => "protocol-version";

    protected override string Title => "v2|v4";

    protected override string ArgumentName => "string";

    protected override string Hint => "Set the request protocol version: 2 or 4";

    public override string ReadValue(ConfigEntry entry)
    {
        return LookupTable.Values[entry.StorageClass.Value];
    }

    public override void WriteValue(ConfigEntry entry, string value)
    {
        entry.StorageClass.Value = LookupTable.Values[value];
    }
}
internal sealed class TimeoutSetting : NumberSettingBase
{
    public override string Name => "max-attempts";

    protected override string Title => "number of retries";

    protected override string ArgumentName => "integer";

    protected override string Hint => "The number of retries for failed operations";

    public override string ReadValue(ConfigEntry entry)
    {
        return entry.Timeout.Number.ToString();
    }

    public override void WriteValue(ConfigEntry entry, string value)
    {
        entry.Timeout.Number = int.Parse(value);
    }
}
internal sealed class RetrySetting : NumberSettingBase
{
    public override string Name => "max-try-count";

    protected override string Title => "number of retries";

    protected override string ArgumentName => "integer";

    protected override string Hint => "The number of retries for failed operations";

    public override string ReadValue(ConfigEntry entry)
    {
        return entry.Retries.Number.ToString();
    }

    public override void WriteValue(ConfigEntry entry, string value)
    {
        entry.Retries.Number = int.Parse(value);
    }
}
