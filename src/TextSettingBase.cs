internal abstract class TextSettingBase : SettingsCommandBase
{
    /// <summary>
    /// Every text setting reports a fresh StorageCommands as its definition.
    /// </summary>
    protected override CommandBase2 Definition
    {
        get
        {
            return new StorageCommands();
        }
    }
}
