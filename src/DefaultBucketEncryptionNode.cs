/*
 * Wraps bucket and object settings in jobs whose Execute checks IsCancelled, calls Begin(), then
 * either reads text with GetText() and parses it, or serializes a setting and sends it with
 * PutText(), and finishes with LogSummary(). The lock-setting download and upload jobs and the
 * level job also write their result into a cache keyed by account and bucket. Integer settings are
 * turned into text and back through lazily built CaseAwareMap tables. The FromXml helpers parse an
 * XML document and read one element from it.
 */
using System;

/// <summary>
/// Holds one integer mode that is written out through ModeTable; the initializer of 2 is always
/// replaced, because the only constructor assigns Mode.
/// </summary>
internal sealed class ModeSetting2
{
    public int Mode = 2;

    public ModeSetting2(int mode)
    {
        Mode = mode;
    }

    /// <summary>
    /// Concatenates five looked-up fragments in a fixed order, with the mode's text from ModeTable
    /// placed inside the third; reordering the Append calls changes the output.
    /// </summary>
    public string BuildDescription()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(ResourceLoader.LookupString(46268));
        builder.Append(ResourceLoader.LookupString(45968));
        builder.Append(ResourceLoader.LookupString(45652) + ModeTable.Instance[Mode] + ResourceLoader.LookupString(45661));
        builder.Append(ResourceLoader.LookupString(45635));
        return builder.ToString();
    }

    /// <summary>
    /// Reads one named child of the root element. When that child is absent, null is passed to the
    /// table's string indexer, so the mode is whatever that lookup gives for null;
    /// LevelSetting.FromXml instead picks 3 itself.
    /// </summary>
    public static ModeSetting2 FromXml(string xml)
    {
        var element = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(45620)];
        var table = ModeTable.Instance;
        var text = element == null ? null : element.InnerText;
        return new ModeSetting2(table[text]);
    }
}

internal sealed class ModeTable : CaseAwareMap<int>
{
    /// <summary>
    /// Lazy&lt;T&gt; in its default mode builds the table once, on the first read of Instance, even
    /// under concurrent access.
    /// </summary>
    private static readonly Lazy<ModeTable> instance = new Lazy<ModeTable>(() => new ModeTable());

    public static ModeTable Instance => instance.Value;

    /// <summary>
    /// Maps 0 and 1 to text; the extra argument 2 equals ModeSetting2's initial Mode and is not
    /// itself a key.
    /// </summary>
    private ModeTable() : base(new System.Collections.Generic.Dictionary<int, string>
    {
        { 0, ResourceLoader.LookupString(45576) },
        { 1, ResourceLoader.LookupString(45815) }
    }, 2)
    {
    }
}

internal sealed class DownloadRequest : JobBase
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(55058) + BucketName;
    }

    /// <summary>
    /// Starts as a fresh setting, so a tolerated error in Execute still leaves a value to cache and
    /// log.
    /// </summary>
    public ObjectLockSetting Result { get; private set; } = new ObjectLockSetting();

    public DownloadRequest(string bucketName)
    {
        BucketName = bucketName;
        // Fixes the subresource that the GetText() call in Execute reads, before Execute can run.
        SetSubresource(ResourceLoader.LookupString(55236));
    }

    public override void Execute()
    {
        if (IsCancelled) return;
        Begin();
        try
        {
            Result = ObjectLockSetting.FromXml(GetText());
        }
        catch (System.Net.WebException exception)
        {
            ReadError(exception);
            var isBadRequest = exception.Response is System.Net.HttpWebResponse response && System.Net.HttpStatusCode.BadRequest == response.StatusCode;
            // A WebException is swallowed only when the service error code matches the tolerated
            // value, or when the provider is a CompatibleProvider answering 400 Bad Request;
            // anything else is rethrown. A swallowed error leaves Result at its prior value (a
            // fresh ObjectLockSetting by default), and that value is still cached and reported below.
            if (ResourceLoader.LookupString(55240) != ErrorCode && !(Account is CompatibleProvider && isBadRequest))
            {
                throw;
            }
        }
        // Runs both after a successful parse and after a tolerated error.
        ItemLoader.Instance.Store(Account, BucketName, Result);
        // FirstTextConverter turns LockEnabled into the text shown in the log line.
        LogSummary(ResourceLoader.LookupString(55192) + BucketName + ResourceLoader.LookupString(54869) + FirstTextConverter.Instance[Result.LockEnabled] + ResourceLoader.LookupString(54864));
    }
}

internal sealed class UploadRequest : JobBase
{
    private readonly ObjectLockSetting configuration;

    protected override string Label()
    {
        return ResourceLoader.LookupString(55008) + BucketName;
    }

    public UploadRequest(string bucketName, ObjectLockSetting configuration)
    {
        BucketName = bucketName;
        SetSubresource(ResourceLoader.LookupString(54944));
        this.configuration = configuration;
    }

    public override void Execute()
    {
        if (IsCancelled) return;
        Begin();
        PutText(configuration.ToXml());
        // The local cache is updated only after PutText() returns, so a failed upload leaves the cached
        // setting unchanged.
        ItemLoader.Instance.Store(Account, BucketName, configuration);
        LogSummary(ResourceLoader.LookupString(54547) + BucketName);
    }
}

internal sealed class ItemRequest : JobBase
{
    /// <summary>
    /// Stays null until a fetch succeeds.
    /// </summary>
    private RetentionSetting result;

    public RetentionSetting Result
    {
        get { return result; }
        private set { result = value; }
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(54462) + BucketName +
               ResourceLoader.LookupString(54095) + ObjectKey;
    }

    public override void Execute()
    {
        // Skipping when IsCancelled is set must come before Begin(); the same guard opens every Execute here.
        if (!IsCancelled) Begin();
        else return;
        try
        {
            Result = RetentionSetting.FromXml(GetText());
        }
        catch (System.Net.WebException exception)
        {
            ReadError(exception);
            // On the tolerated code, this returns before LogSummary. Result stays null on a first
            // run, and nothing is cached, unlike DownloadRequest and LevelRequest.
            if (ResourceLoader.LookupString(54093) == ErrorCode) return;
            throw;
        }
        LogSummary(ResourceLoader.LookupString(52530) + BucketName +
           ResourceLoader.LookupString(52671) + ObjectKey +
           ResourceLoader.LookupString(52669));
    }
}

internal sealed class UpdateRequest : JobBase
{
    /// <summary>
    /// Must be assigned before Execute, because PutText sends Target.ToXml(); a null Target throws
    /// there, before anything is sent.
    /// </summary>
    public RetentionSetting Target;

    protected override string Label()
    {
        return ResourceLoader.LookupString(44761) + BucketName +
               ResourceLoader.LookupString(44369) + ObjectKey;
    }

    public override void Execute()
    {
        if (!IsCancelled) Begin();
        else return;
        PutText(Target.ToXml());
        LogSummary(ResourceLoader.LookupString(44383) + BucketName +
           ResourceLoader.LookupString(44478) + ObjectKey +
           ResourceLoader.LookupString(44476));
    }
}

internal sealed class ResultKindTable : CaseAwareMap<int>
{
    private static readonly Lazy<ResultKindTable> instance = new Lazy<ResultKindTable>(() => new ResultKindTable());

    public static ResultKindTable Instance => instance.Value;

    /// <summary>
    /// Maps 1 and 2; the extra argument 0 is not itself a key.
    /// </summary>
    private ResultKindTable() : base(new System.Collections.Generic.Dictionary<int, string>
    {
        { 1, ResourceLoader.LookupString(43221) },
        { 2, ResourceLoader.LookupString(43211) }
    }, 0)
    {
    }
}

internal sealed class LevelTable : CaseAwareMap<int>
{
    private static readonly Lazy<LevelTable> instance = new Lazy<LevelTable>(() => new LevelTable());

    public static LevelTable Instance => instance.Value;

    /// <summary>
    /// Maps 0 to 2; the extra argument 3 matches the Level default in LevelSetting and LevelRequest
    /// and has no entry of its own.
    /// </summary>
    private LevelTable() : base(new System.Collections.Generic.Dictionary<int, string>
    {
        { 0, ResourceLoader.LookupString(44009) },
        { 1, ResourceLoader.LookupString(43931) },
        { 2, ResourceLoader.LookupString(43296) }
    }, 3)
    {
    }
}

internal sealed class LevelSetting
{
    public int Level = 3;

    public LevelSetting(int level)
    {
        Level = level;
    }

    /// <summary>
    /// Appends six fragments in order, with the level's text from LevelTable placed inside the
    /// fourth.
    /// </summary>
    public string BuildText()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(ResourceLoader.LookupString(43764));
        builder.Append(ResourceLoader.LookupString(43743));
        builder.Append(ResourceLoader.LookupString(43675));
        builder.Append(ResourceLoader.LookupString(43662) + LevelTable.Instance[Level] + ResourceLoader.LookupString(43388));
        builder.Append(ResourceLoader.LookupString(43371));
        builder.Append(ResourceLoader.LookupString(43357));
        return builder.ToString();
    }

    public static LevelSetting FromXml(string xml)
    {
        // Walks two levels below the root. If either element is missing, the table lookup is
        // skipped and the level becomes 3. For example, a root without the parent gives a null
        // parent, then a null child, then 3.
        var parent = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(42098)];
        var child = parent == null ? null : parent[ResourceLoader.LookupString(42104)];
        var element = child;
        var table = LevelTable.Instance;
        var text = element == null ? null : element.InnerText;
        return new LevelSetting(element == null ? 3 : table[text]);
    }
}

internal sealed class LevelRequest : JobBase
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(42088) + BucketName;
    }

    /// <summary>
    /// Stays 3 when a tolerated error arrives on the first run, and that 3 is then cached and
    /// logged.
    /// </summary>
    public int Level = 3;

    public LevelRequest(string bucketName)
    {
        BucketName = bucketName;
        SetSubresource(ResourceLoader.LookupString(42027));
    }

    public override void Execute()
    {
        if (IsCancelled) return;
        Begin();
        try
        {
            Level = LevelSetting.FromXml(GetText()).Level;
        }
        catch (System.Net.WebException exception)
        {
            ReadError(exception);
            // Only this one error code is swallowed; unlike DownloadRequest, a 400 from a
            // CompatibleProvider is rethrown here.
            if (ResourceLoader.LookupString(42009) != ErrorCode) throw;
        }
        // The cache receives the level even when it is the default rather than a value parsed from
        // a response.
        OwnershipLevelCache.Instance.Store(Account, BucketName, Level);
        LogSummary(ResourceLoader.LookupString(42232) + BucketName +
           ResourceLoader.LookupString(42188) + LevelTable.Instance[Level] + ResourceLoader.LookupString(42187));
    }
}
