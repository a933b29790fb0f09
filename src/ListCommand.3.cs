using System;
using System.Linq;
using cylelin.lib;

internal sealed class ListCommand : CommandBase
{
	private CmdOptionsParser ListOptions;
	private BucketItemDescriptor Target;

	public ListCommand()
	{
		ListOptions = new CmdOptionsParser(string.Empty);
		Target = new BucketItemDescriptor(string.Empty);
	}

	public override string CommandName => StringTable.Get(16755);

	protected override void Execute() =>
		Logger.Log(string.Concat(new string[]
		{
			StringTable.Get(16699), ((ICommand)this).CommandName, StringTable.Get(16656), GetUsageHelpString(StringTable.Get(17148)),
			StringTable.Get(17099), CLI_UTILITY_NAME, StringTable.Get(31753), CLI_UTILITY_NAME,
			StringTable.Get(32201), CLI_UTILITY_NAME, StringTable.Get(32113), CLI_UTILITY_NAME,
			StringTable.Get(32498), CLI_UTILITY_NAME, StringTable.Get(32740)
		}));

	protected override uint MinimumArgCount => 3u;

	protected override uint Invoke(string[] args)
	{
		Verbosity = LogVerbosity.WarningsAndErrors;

		if (args.Length > 3)
		{
			Target = new BucketItemDescriptor(args[3]);
		}

		if (args.Length > 4)
		{
			ListOptions = new CmdOptionsParser(args[4]);
		}

		if (!string.IsNullOrEmpty(Target.BucketName))
		{
			return ShowListItems();
		}

		return ShowUserProfilesEx();
	}

	uint ShowUserProfilesEx()
	{
		Console.WriteLine();

		var opForGetUserProfiles = new GetUserProfilesOperation();

		if (!opForGetUserProfiles.Run())
		{
			Logger.Error(StringTable.Get(32728) + opForGetUserProfiles.ErrorMessage + StringTable.Get(27322));
			return 31u;
		}
		else
		{
			Console.WriteLine(string.Join(string.Empty, opForGetUserProfiles.UserProfilesFromUI.Items.Select(_ => _.Name + StringTable.Get(8046))));
			return 0u;
		}
	}

	private uint ShowListItems()
	{
		int contentsIndex = Target.Key.IndexOfAny(new char[] { '*', '?' });

		string path = contentsIndex < 0 ? Target.Key : Target.Key.Substring(0, contentsIndex);

		var contentsRegExp = new WildcardRegex(contentsIndex < 0 ? StringTable.Get(25227) : Target.Key.TrimEnd(new char[] { StringTable.Get(25314)[0] }));

		bool anyFound = true;

		Console.WriteLine();

		ListItemsOperation op = new ListItemsOperation(Target.BucketName, path, StringTable.Get(25314))
		{
			ItemsRetrievedEvent = delegate (object sender, ItemsRetrievedEventArgs e)
			{
				var itemsToDisplay = e.Result.Items.Where(_ => contentsRegExp.IsMatch(_.Path)).ToArray();
				anyFound &= itemsToDisplay.Any();
				ShowListItemsEx(itemsToDisplay, path);
			},
			AllItemsRetrievedEvent = delegate (object sender, EventArgs e)
			{
				if (!anyFound)
				{
					Logger.Error(StringTable.Get(30924) + Target.Key + StringTable.Get(27569));
				}
			},
		};

		if (!op.Run())
		{
			Logger.Error(StringTable.Get(25221) + op.ErrorMessage + StringTable.Get(25141));
			return 31u;
		}

		return 0;
	}

	private void ShowListItemsEx(Item[] itemsFiltered, string filter)
	{
		if (itemsFiltered == null || itemsFiltered.Length == 0)
			return;

		var maxID = itemsFiltered.Max(_ => _.Path.Length);
		var maxFilter = itemsFiltered.Max(_ => StringUtils.ToPath(_.Path).Length);

		var maxSize = itemsFiltered.Max(_ => _.Size.ToString().Length);
		var maxSizeHR = itemsFiltered.Max(_ => SizeSuffixes.GetSizeSuffix(_.Size).Length);
		var maxDate = itemsFiltered.Max(_ => _.LastModified.ToString(StringTable.Get(8030)).Length);
		var maxSC = itemsFiltered.Max(_ => StorageClassDescrs.Values[_.Class].Length);

		var itemsFilteredList = itemsFiltered.ToList();

		if (ListOptions.sortBySizeCBoxChecked)
			itemsFilteredList = itemsFilteredList.OrderBy(_ => _.Size).ToList();

		if (ListOptions.sortByLastModifiedDateCBoxChecked)
			itemsFilteredList = itemsFilteredList.OrderBy(_ => _.LastModified).ToList();

		if (ListOptions.sortByClassCBoxChecked)
			itemsFilteredList = itemsFilteredList.OrderBy(_ => _.Class).ToList();

		if (ListOptions.isReverseFormChecked == 1)
			itemsFilteredList.Reverse();

		itemsFilteredList = itemsFilteredList.OrderBy(_ => _.IsPseudoDir ? 0 : 1).ToList();

		foreach (var item in itemsFilteredList)
		{
			var names = item.IsPseudoDir ? ConsoleColor.Yellow : ConsoleColor.White;

			if (ListOptions.hideNameCBoxChecked)
			{
				Logger.Log(names, item.Path.PadRight(maxID + 2));
			}
			else
			{
				var newItemName = StringUtils.ToRelativePath(item.Path, filter);
				if (string.IsNullOrEmpty(newItemName))
					continue;

				Logger.Log(names, newItemName.PadRight(maxFilter + 2));
			}

			if (item.IsPseudoDir)
			{
				Console.WriteLine(); //a new line
			}
			else
			{
				if (ListOptions.hideSizeCBoxChecked)
				{
					Console.Write(item.Size.ToString().PadLeft(maxSize + 2));
				}

				if (ListOptions.hideSizeHRCBoxChecked)
				{
					Console.Write(SizeSuffixes.GetSizeSuffix(item.Size).PadLeft(maxSizeHR + 2));
				}

				if (ListOptions.hidelastModifiedDateCBoxChecked)
				{
					Console.Write(item.LastModified.ToString(StringTable.Get(25431)).PadLeft(maxDate + 2));
				}

				if (ListOptions.hideClassCBoxChecked)
				{
					Console.Write(StorageClassDescrs.Values[item.Class].PadLeft(maxSC + 2));
				}

				Console.WriteLine();
			}
		}
	}
}
