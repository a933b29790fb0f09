sealed class PageCommands : CommandBase2
{
    public override string Name { get { return ResourceLoader.LookupString(16562); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new FlagAlphaSetting(),
                new FlagBetaSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }
}

sealed class TagCommands : CommandBase2
{
    public override string Name { get { return ResourceLoader.LookupString(29534); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new TagListSetting(),
                new ExtensionSetting(),
                new NameSetting(),
                new DepthSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }
}

sealed class UserCommands : CommandBase2
{
    public override string Name { get { return ResourceLoader.LookupString(32326); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new ItemListSetting(),
                new PathSetting(),
                new CountSetting(),
                new ModeSetting(),
                new StatusSetting(),
                new TitleSetting(),
                new AuthorSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }
}

sealed class QuotaCommands : CommandBase2
{
    public override string Name { get { return ResourceLoader.LookupString(31699); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new ColorSetting(),
                new IndexSetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }
}

sealed class BucketCommands : CommandBase2
{
    public override string Name { get { return ResourceLoader.LookupString(30789); } }

    public override Command[] Subcommands
    {
        get
        {
            return new Command[]
            {
                new ZoneSetting(),
                new OwnerSetting(),
                new EndpointSetting(),
                new StepSizeSetting(),
                new SlotSetting(),
                new DelaySetting(),
                new KeyedStringSetting(),
                new IntegerSetting(),
                new LanguageSetting2(),
                new ThemeSetting2(),
                new DictionarySetting(),
                new ShowCommand { Owner = this },
                new ApplyCommand { Owner = this }
            };
        }
    }
}
