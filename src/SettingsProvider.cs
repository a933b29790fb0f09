internal sealed class SettingsProvider : CommandBase2
{
	public override string Name
	{
		get
		{
			return ResourceLoader.LookupString(8174);
		}
	}

	/// <summary>
	/// A new set of handlers is built on every read.
	/// </summary>
	public override Command[] Subcommands
	{
		get
		{
			return new Command[]
			{
				new ClearHandler(),
				new ListHandler(),
				new TypeInfoHandler(),
				new CacheHandler(),
				new SettingsHandler()
			};
		}
	}
}
