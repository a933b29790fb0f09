abstract class PageCommandsBase : SettingsCommandBase
{
    protected abstract string ReadValue(ConfigFlags flags);

    protected abstract void WriteValue(ref ConfigFlags flags, string value);

    protected override CommandBase2 Definition { get { return new PageCommands(); } }

    public override string ReadValue(AppSettings settings)
    {
        return ReadValue(settings.SortOrder);
    }

    public override void WriteValue(AppSettings settings, string value)
    {
        var flags = settings.SortOrder;
        WriteValue(ref flags, value);
        settings.SortOrder = flags;
    }
}

abstract class TagCommandsBase : SettingsCommandBase
{
    protected abstract string ReadValue(LogSettings logSettings);

    protected abstract void WriteValue(LogSettings logSettings, string value);

    protected override CommandBase2 Definition { get { return new TagCommands(); } }

    public override string ReadValue(AppSettings settings)
    {
        return ReadValue(settings.Secondary);
    }

    public override void WriteValue(AppSettings settings, string value)
    {
        var logSettings = settings.Secondary;
        WriteValue(logSettings, value);
        settings.Secondary = logSettings;
    }
}

abstract class UserCommandsBase : SettingsCommandBase
{
    protected abstract string ReadValue(ServerConfig config);

    protected abstract void WriteValue(ServerConfig config, string value);

    protected override CommandBase2 Definition { get { return new UserCommands(); } }

    public override string ReadValue(AppSettings settings)
    {
        return ReadValue(settings.Primary);
    }

    public override void WriteValue(AppSettings settings, string value)
    {
        var config = settings.Primary;
        WriteValue(config, value);
        settings.Primary = config;
    }
}

abstract class QuotaCommandsBase : SettingsCommandBase
{
    protected override CommandBase2 Definition { get { return new QuotaCommands(); } }
}

abstract class BucketCommandsBase : SettingsCommandBase
{
    protected override CommandBase2 Definition { get { return new BucketCommands(); } }
}
