sealed class ProbeCommands : CommandBase2
{
    #region Public

    public override string Name { get { return ResourceLoader.LookupString(19305); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new LogLevelSetting(),
                new SortOrderSetting(),
                new ColumnOptionSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }

    #endregion
}

sealed class ListCommands : CommandBase2
{
    #region Public

    public override string Name { get { return ResourceLoader.LookupString(18757); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new PortSetting(),
                new TimeoutSetting(),
                new RetryCountSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }

    #endregion
}

sealed class SyncCommands : CommandBase2
{
    #region Public

    public override string Name { get { return ResourceLoader.LookupString(18635); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new FontNameSetting(),
                new CacheSizeSetting(),
                new ProxySetting(),
                new BufferSizeSetting(),
                new ColumnLabelSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }

    #endregion
}

sealed class PolicyCommands : CommandBase2
{
    #region Public

    public override string Name { get { return ResourceLoader.LookupString(17405); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new IconSetting(),
                new ShortcutSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }

    #endregion
}
