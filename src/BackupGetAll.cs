abstract class ProbeCommandsBase : SettingsCommandBase
{
    #region Public

    protected override CommandBase2 Definition { get { return new ProbeCommands(); } }

    #endregion
}

abstract class ListCommandsBase : SettingsCommandBase
{
    #region Public

    protected override CommandBase2 Definition { get { return new ListCommands(); } }

    #endregion
}

abstract class SyncCommandsBase : SettingsCommandBase
{
    #region Public

    protected override CommandBase2 Definition { get { return new SyncCommands(); } }

    #endregion
}

abstract class PolicyCommandsBase : SettingsCommandBase
{
    #region Public

    protected override CommandBase2 Definition { get { return new PolicyCommands(); } }

    #endregion
}
