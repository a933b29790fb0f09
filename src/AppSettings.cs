using System;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// The program's settings, loaded once a process from the settings folder and written back by
/// WriteToDisk.
/// </summary>
internal sealed class AppSettings
{
    private static readonly Lazy<AppSettings> _instance = new Lazy<AppSettings>(() => AppSettings.Load());

    public static AppSettings Instance => _instance.Value;

    [JsonIgnore]
    public string DirectoryPath => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ICommandHost.ExecutableName)).FullName;

    [JsonIgnore]
    public string DataPath => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ICommandHost.ExecutableName)).FullName;

    private string FilePath => Path.Combine(DirectoryPath, "settings.json");

    public BoolSetting Encrypted = new BoolSetting();
    public BoolSetting LegacyMode = new BoolSetting();
    public BoolSetting CheckForUpdates = new BoolSetting();
    public BoolSetting SendTelemetry = new BoolSetting();
    public BoolSetting UseCompression = new BoolSetting { Value = true };
    public BoolSetting AllowRoaming = new BoolSetting { Value = true };
    public BoolSetting ShowHints = new BoolSetting();
    public BoolSetting ShowToolbar = new BoolSetting();
    public BoolSetting SkipIntro = new BoolSetting();
    public BoolSetting AutoUpdate = new BoolSetting();
    public BoolSetting Verbose = new BoolSetting();
    public BoolSetting TrustAllCertificates = new BoolSetting();
    public BoolSetting MinimizeToTray = new BoolSetting();
    public BoolSetting ConfirmExit = new BoolSetting();
    public BoolSetting ReadOnlyMode = new BoolSetting();
    public BoolSetting DebugLogging = new BoolSetting();
    public BoolSetting CheckSignature = new BoolSetting();

    public IntSetting WorkerMinSetting = new IntSetting { IntValue = 4 };
    public IntSetting WorkerMaxSetting = new IntSetting { IntValue = 4 };
    public IntSetting IoThreadSetting = new IntSetting { IntValue = 4 };
    public IntSetting BufferSize = new IntSetting { IntValue = 1024 };
    public IntSetting PollIntervalMs = new IntSetting { IntValue = 1000 };
    public IntSetting SessionLifetimeMs = new IntSetting { IntValue = 1000 };
    public IntSetting HistoryLimit = new IntSetting();
    public IntSetting ConcurrentUploads = new IntSetting();

    public LongSetting MaxCacheBytes = new LongSetting { LongValue = 16L * 1024L * 1024L };
    public LongSetting MaxLogBytes = new LongSetting { LongValue = 16L * 1024L * 1024L };

    public int ViewMode;
    public int RecentItemCount;
    public int ColumnCount;
    public ProxyMode2 ProxyMode;
    public ConfigFlags SortOrder;
    public LogSettings Secondary = new LogSettings();
    public ServerConfig Primary = new ServerConfig();

    [JsonIgnore]
    public int WorkerMin { get => WorkerMinSetting.IntValue; set => WorkerMinSetting.IntValue = value; }

    [JsonIgnore]
    public int WorkerMax { get => WorkerMaxSetting.IntValue; set => WorkerMaxSetting.IntValue = value; }

    [JsonIgnore]
    public int IoThreads { get => IoThreadSetting.IntValue; set => IoThreadSetting.IntValue = value; }

    private static AppSettings Load()
    {
        var settings = new AppSettings();
        if (File.Exists(settings.FilePath))
        {
            JsonConvert.PopulateObject(File.ReadAllText(settings.FilePath), settings);
        }
        return settings;
    }

    public void WriteToDisk()
    {
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
    }
}

internal sealed class BoolSetting
{
    public bool Value;
}

internal sealed class IntSetting
{
    private int value;

    public event EventHandler Changed;

    public int IntValue
    {
        get => value;
        set
        {
            this.value = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

internal sealed class LongSetting
{
    public long LongValue;
}
