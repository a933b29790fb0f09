using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

sealed class ListCommand : CommandBase
{
    private ListOptions ListArguments;
    private S3Uri InstanceInfo;

    public override string Name { get { return StringTable.Get(43853); } }

    protected override void WriteHelp()
    {
        ConsoleOutput.Usage(string.Concat(new string[] { StringTable.Get(43873), Name, StringTable.Get(43979), ArgumentSyntax(StringTable.Get(54261)), StringTable.Get(53783), Indent, StringTable.Get(55066), Indent, StringTable.Get(55119), Indent, StringTable.Get(55213), Indent, StringTable.Get(54809), Indent, StringTable.Get(54955) }));
    }

    protected override uint ExitCode { get { return 3u; } }

    protected override uint Execute(string[] argv)
    {
        LogVerbosity = LogVerbosity.WarningsAndErrors;

        if (argv.Length > 3)
            InstanceInfo = new S3Uri(argv[3]);
        if (argv.Length > 4)
            ListArguments = new ListOptions(argv[4]);

        if (string.IsNullOrEmpty(InstanceInfo.BucketName))
            return ListBuckets();
        else
            return ListObjects();
    }

    private uint ListBuckets()
    {
        Console.WriteLine();
        BucketListing lbi = new BucketListing();

        if (!Validator.Run(lbi))
        {
            ConsoleOutput.Fail(string.Concat(StringTable.Get(54983), lbi.Description, StringTable.Get(55012)));
            return 31u;
        }
        Console.WriteLine(string.Join(null, lbi.Result.Buckets.Select(x => string.Concat(x.Name, StringTable.Get(36506)))));
        return 0u;
    }

    private uint ListObjects()
    {
        int bucketNoWildcard = InstanceInfo.Path.IndexOfAny(new char[] { '*', '?' });
        string prefix = bucketNoWildcard < 0 ? InstanceInfo.Path : InstanceInfo.Path.Substring(0, bucketNoWildcard);
        GlobPattern pattern = new GlobPattern(bucketNoWildcard < 0 ? StringTable.Get(57232) : InstanceInfo.Path.TrimEnd(new char[] { StringTable.Get(55567)[0] }));
        bool found = true;

        Console.WriteLine();

        TransferRequest lod = new TransferRequest(InstanceInfo.BucketName, prefix, StringTable.Get(55567))
        {
            Progress = (sender, e) =>
            {
                S3Object[] objs = e.Page.Objects.Where(x => pattern.IsMatch(x.Name)).ToArray();
                found &= objs.Any();
                PrintFilesFromPattern(objs, prefix);
            },
            Finished = (sender, e) =>
            {
                if (!found)
                    ConsoleOutput.Fail(string.Concat(StringTable.Get(45403), InstanceInfo.Path, StringTable.Get(45437)));
            }
        };

        if (!Validator.Run(lod))
        {
            ConsoleOutput.Fail(string.Concat(StringTable.Get(49568), lod.Description, StringTable.Get(49657)));
            return 31u;
        }

        return 0u;
    }

    private void PrintFilesFromPattern(S3Object[] objs, string prefix)
    {
        if (objs == null || !objs.Any())
            return;

        int nameMaxLen = objs.Max(x => x.Name.Length);
        int shortNameMaxLen = objs.Max(x => PathUtil.GetFileName(x.Name).Length);
        int sizeMaxLen = objs.Max(x => x.Size.ToString().Length);
        int shortSizeMaxLen = objs.Max(x => SizeFormatter.ReadableBytes(x.Size).Length);
        int dateMaxLen = objs.Max(x => x.LastModified.ToString(StringTable.Get(36505)).Length);
        int storageMaxLen = objs.Max(x => StorageClasses.Names[x.sClass].Length);

        List<S3Object> objsList = objs.ToList();

        if (ListArguments.sortBySize)
            objsList = objsList.OrderBy(x => x.Size).ToList();
        if (ListArguments.sortByDate)
            objsList = objsList.OrderBy(x => x.LastModified).ToList();
        if (ListArguments.sortByStorageClass)
            objsList = objsList.OrderBy(x => x.sClass).ToList();
        if (ListArguments.reversed == 1)
            objsList.Reverse();

        objsList = objsList.OrderBy(x => x.FolderFlag ? 0 : 1).ToList();
        foreach (var obj in objsList)
        {
            ConsoleColor cc = obj.FolderFlag ? ConsoleColor.Yellow : ConsoleColor.White;

            if (ListArguments.fullPaths)
            {
                ConsoleOutput.Colour(cc, obj.Name.PadRight(nameMaxLen + 2));
            }
            else
            {
                string fileName = PathUtil.GetRelativeName(obj.Name, prefix);
                if (string.IsNullOrEmpty(fileName))
                    continue;
                ConsoleOutput.Colour(cc, fileName.PadRight(shortNameMaxLen + 2));
            }

            if (obj.FolderFlag)
            {
                Console.WriteLine();
                continue;
            }

            if (ListArguments.showSizeBytes)
                Console.Write(obj.Size.ToString().PadLeft(sizeMaxLen + 2));

            if (ListArguments.showSizeShort)
                Console.Write(SizeFormatter.ReadableBytes(obj.Size).PadLeft(shortSizeMaxLen + 2));

            if (ListArguments.showDateMod)
                Console.Write(obj.LastModified.ToString(StringTable.Get(49306)).PadLeft(dateMaxLen + 2));

            if (ListArguments.showStorageClass)
                Console.Write(StorageClasses.Names[obj.sClass].PadLeft(storageMaxLen + 2));

            Console.WriteLine();
        }
    }

    public ListCommand()
    {
        ListArguments = new ListOptions(string.Empty);
        InstanceInfo = new S3Uri(string.Empty);
    }
}
