using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class AccountUpdateCommand : CommandBase2
{
	private void ShowTypeUsage(cylelin.lib.AccountType type)
	{
		ConsoleOutput.d(StringTable.bh(40776) + alq[type] + StringTable.bh(34608) + y(((int)type).ToString() + StringTable.bh(36525)) + StringTable.bh(36534) + alq[type] + StringTable.bh(45330));
		a(type, new Property[1]);
	}

	private string FormatTypeLine(string text, cylelin.lib.AccountType type)
	{
		return string.Format(StringTable.bh(42249), text, (int)type < 10 ? StringTable.bh(42340) : "", (int)type, alq[type]);
	}

	public override uint Execute(string[] args)
	{
		if (!this.a(args, 3u))
		{
			return 160u;
		}
		cylelin.lib.AccountType accountType = AccountTypeMap.b[args[2]];
		if (cylelin.lib.AccountType.Unknown == accountType)
		{
			Console.WriteLine(StringTable.bh(45472));
			return 87u;
		}
		if (args.Length < 4)
		{
			this.ShowTypeUsage(accountType);
			return 160u;
		}
		AccountRecord account = AccountRecord.f(accountType);
		if (account == null)
		{
			this.ShowTypeUsage(accountType);
			return 87u;
		}
		account.arl = args[3];
		account.arj = ClockProvider.a.ceg();
		Dictionary<Property, string> properties = ((args.Length > 4) ? this.d(args[4], true) : new Dictionary<Property, string>());
		Property[] required = CommandBase2.alt[accountType];
		for (int i = 0; i < required.Length; i++)
		{
			Property key = required[i];
			if (!properties.ContainsKey(key))
			{
				ConsoleOutput.b(StringTable.bh(45084) + alr[key] + StringTable.bh(45185));
				this.ShowTypeUsage(accountType);
				return 87u;
			}
		}
		this.e(properties, account);
		ActiveSession.j(account);
		if (Enumerable.Contains<Property>(properties.Keys, Property.IsCurrent))
		{
			if (bool.Parse(properties[Property.IsCurrent]))
			{
				ActiveSession.s = account;
				ActiveSession.k();
			}
		}
		return 0u;
	}

	public override string AccountUpdateCommandName
	{
		get
		{
			return StringTable.bh(37362);
		}
	}

	protected override void ShowAccountUpdateHelp()
	{
		ConsoleOutput.d(string.Concat(new string[]
		{
			"",
			StringTable.bh(36963),
			y(StringTable.bh(37101)),
			StringTable.bh(37645),
			b_,
			StringTable.bh(40179),
			Enumerable.Aggregate<cylelin.lib.AccountType, string>(alq.d, "", new Func<string, cylelin.lib.AccountType, string>(this.FormatTypeLine)).TrimEnd(Array.Empty<char>())
		}));
	}
}

internal sealed partial class AccountAssignCommand : CommandBase2
{
	private sealed partial class AccountSelector
	{
		internal AccountRecord SelectAccount(AccountRecord account)
		{
			return (account.arj == amg.arj) ? account : amg;
		}
	}

	public override string AccountAssignCommandName
	{
		get
		{
			return StringTable.bh(37259);
		}
	}

	protected override void ShowAccountAssignHelp()
	{
		ConsoleOutput.d(string.Concat(new string[]
		{
			"",
			StringTable.bh(36889),
			y(StringTable.bh(38095)),
			StringTable.bh(38126),
			b_,
			StringTable.bh(38827)
		}));
	}

	private void ShowAccountUsage(AccountRecord account, string name)
	{
		cylelin.lib.AccountType accountType = account.aw;
		ConsoleOutput.d(string.Concat(new string[]
		{
			"",
			StringTable.bh(38858),
			account.arl,
			StringTable.bh(38901),
			y(name + StringTable.bh(38451)),
			StringTable.bh(38465),
			alq[accountType],
			StringTable.bh(38507)
		}));
		Console.WriteLine(StringTable.bh(38551) + alq[accountType] + StringTable.bh(38549));
		b(Enumerable.ToArray<Property>(Enumerable.Concat<Property>(CommandBase2.alt[accountType], CommandBase2.alu[accountType])));
	}

	public override uint Execute(string[] args)
	{
		AccountSelector selector = new AccountSelector();
		if (!this.a(args, 3u))
		{
			return 160u;
		}
		if (!global::b.alo(args[2], out selector.amg))
		{
			return 87u;
		}
		if (args.Length < 4)
		{
			this.ShowAccountUsage(selector.amg, args[2]);
			return 160u;
		}
		this.e(this.d(args[3], true), selector.amg);
		AccountRecord[] accounts;
		if (!global::b.a(StringTable.bh(38626), out accounts, false))
		{
			return 87u;
		}
		ActiveSession.h(Enumerable.ToArray<AccountRecord>(
			Enumerable.Select<AccountRecord, AccountRecord>(accounts, new Func<AccountRecord, AccountRecord>(selector.SelectAccount)))
		);
		return 0u;
	}
}

internal sealed partial class FileSyncCommand : CommandBase
{
	[Serializable]
	private sealed partial class SyncSelectors
	{
		static SyncSelectors()
		{
			amp = new SyncSelectors();
		}

		public SyncSelectors()
		{
		}

		internal string FormatResultKey(ResultItem item)
		{
			return StringTable.bh(38101) + item.bi_ + StringTable.bh(38884) + item.bj_ + StringTable.bh(38906) + item.bp_ + StringTable.bh(38902);
		}

		internal S3Object ToRequestEntry(RequestItem item)
		{
			return new S3Object(item);
		}
	}

	private sealed partial class ResponseFilterHandler
	{
		public ResponseFilterHandler()
		{
		}

		internal void OnMatchingResponse(object sender, ResponseArgs args)
		{
			RequestItem[] items = args.a.j;
			Func<RequestItem, bool> predicate;
			if ((predicate = this.i) == null)
			{
				predicate = (this.i = new Func<RequestItem, bool>(this.MatchesPredicate));
			}
			IEnumerable<RequestItem> source = Enumerable.Where<RequestItem>(items, predicate);
			Func<RequestItem, S3Object> converter;
			if ((converter = FileSyncCommand.SyncSelectors.amr) == null)
			{
				converter = (FileSyncCommand.SyncSelectors.amr = new Func<RequestItem, S3Object>(FileSyncCommand.SyncSelectors.amp.ToRequestEntry));
			}
			S3Object[] array = Enumerable.ToArray<S3Object>(Enumerable.Select<RequestItem, S3Object>(source, converter));
			if (array.Length != 0)
			{
				BatchProcessor.a(this.amt, array, this.amu, this.d, this.e);
			}
			this.f = (array.Length != 0);
		}

		internal bool MatchesPredicate(RequestItem item)
		{
			return this.ams(item.ble);
		}

		internal void OnSyncCompleted(object sender, EventArgs args)
		{
			if (!this.f)
			{
				ConsoleOutput.b(StringTable.bh(38404) + this.g + StringTable.bh(38477));
				this.h.Set();
			}
		}
	}

	private sealed partial class CollectionHandlers
	{
		public CollectionHandlers()
		{
		}

		internal void OnItemAdded(object sender, ItemEventArgs args)
		{
			this.amv.Add(args.a);
		}

		internal void OnFinished(object sender, CompletedEventArgs args)
		{
			this.amw.Set();
		}
	}

	private sealed partial class ExactNameFilter
	{
		public ExactNameFilter()
		{
		}

		internal bool IsExactMatch(string name)
		{
			return name == this.amx.bra;
		}
	}

	private sealed partial class RegexNameFilter
	{
		public RegexNameFilter()
		{
		}

		internal bool IsPatternMatch(string name)
		{
			return this.amy.IsMatch(name);
		}
	}

	public override string FileSyncCommandName
	{
		get
		{
			return StringTable.bh(36947);
		}
	}

	protected override uint f
	{
		get
		{
			return 5u;
		}
	}

	protected override void ShowFileSyncHelp()
	{
		ConsoleOutput.d(StringTable.bh(37037) + y(StringTable.bh(40825)) + StringTable.bh(40517));
	}

	protected override uint RunSync(string[] args)
	{
		FileSyncCommand.CollectionHandlers handlers = new FileSyncCommand.CollectionHandlers();
		uint result;
		S3Uri uri;
		string target;
		bool isMarkerTarget;
		bool firstFlag;
		bool secondFlag;
		if (!FileSyncCommand.TryParseArguments(args, out result, out uri, out target, out isMarkerTarget, out firstFlag, out secondFlag))
		{
			return result;
		}
		handlers.amv = new List<ResultItem>();
		SignalSource.azg += new EventHandler<ItemEventArgs>(handlers.OnItemAdded);
		handlers.amw = new AutoResetEvent(false);
		ChangeNotifier notifier = new ChangeNotifier
		{
			k = new EventHandler<CompletedEventArgs>(handlers.OnFinished)
		};
		FileSyncCommand.StartSync(uri, target, isMarkerTarget, firstFlag, secondFlag, handlers.amw, notifier);
		handlers.amw.WaitOne();
		if (handlers.amv.Count <= 0)
		{
			return 0u;
		}
		ResultItem[] results = handlers.amv.ToArray();
		string title = StringTable.bh(33627);
		CommandBase.ItemHandler<ResultItem> formatter = FileSyncCommand.SyncSelectors.amq;
		if (formatter == null)
		{
			formatter = new CommandBase.ItemHandler<ResultItem>(FileSyncCommand.SyncSelectors.amp.FormatResultKey);
			FileSyncCommand.SyncSelectors.amq = formatter;
		}
		this.u<ResultItem>(results, title, formatter);
		return 31u;
	}

	private static bool TryParseArguments(string[] args, out uint result, out S3Uri uri, out string target, out bool isMarkerTarget, out bool firstFlag, out bool secondFlag)
	{
		result = 0u;
		uri = null;
		target = null;
		isMarkerTarget = false;
		firstFlag = false;
		secondFlag = false;
		uri = new S3Uri(args[3]);
		if (uri.e)
		{
			ConsoleOutput.b(StringTable.bh(33289));
			result = 87u;
			return false;
		}
		string text = args[4];
		if (string.IsNullOrEmpty(text))
		{
			ConsoleOutput.b(StringTable.bh(33363));
			result = 87u;
			return false;
		}
		isMarkerTarget = text == StringTable.bh(33436);
		target = isMarkerTarget ? null : text;
		firstFlag = Enumerable.Contains<string>(args, StringTable.bh(34215), StringComparer.OrdinalIgnoreCase);
		secondFlag = Enumerable.Contains<string>(args, StringTable.bh(34264), StringComparer.OrdinalIgnoreCase);
		bool hasWildcard = (uri.df_.IndexOfAny(new char[]
		{
			'*',
			'?'
		}) >= 0);
		if (hasWildcard && !isMarkerTarget)
		{
			ConsoleOutput.b(StringTable.bh(33874));
			result = 87u;
			return false;
		}
		if (!hasWildcard && !isMarkerTarget && string.IsNullOrEmpty(target))
		{
			ConsoleOutput.b(StringTable.bh(34729));
			result = 87u;
			return false;
		}
		return true;
	}

	private static void StartSync(S3Uri uri, string target, bool isMarkerTarget, bool firstFlag, bool secondFlag, AutoResetEvent done, ChangeNotifier notifier)
	{
		int num = uri.df_.IndexOfAny(new char[]
		{
			'*',
			'?'
		});
		if (num < 0)
		{
			FileSyncCommand.SyncSingleObject(uri, target, isMarkerTarget, firstFlag, secondFlag, done, notifier);
			return;
		}
		FileSyncCommand.SyncByPattern(uri, num, firstFlag, secondFlag, done, notifier);
	}

	private static void SyncSingleObject(S3Uri uri, string target, bool isMarkerTarget, bool firstFlag, bool secondFlag, AutoResetEvent done, ChangeNotifier notifier)
	{
		FileSyncCommand.ExactNameFilter filter = new FileSyncCommand.ExactNameFilter();
		filter.amx = uri;
		if (isMarkerTarget)
		{
			FileSyncCommand.SyncListing(filter.amx.bqz, filter.amx.bra, null, new Func<string, bool>(filter.IsExactMatch), firstFlag, secondFlag, done, notifier);
		}
		else
		{
			BatchProcessor.a(filter.amx.bqz, new S3Object[]
			{
				new S3Object(filter.amx.bra)
				{
					k = target
				}
			}, notifier, firstFlag, secondFlag);
		}
	}

	private static void SyncByPattern(S3Uri uri, int wildcardIndex, bool firstFlag, bool secondFlag, AutoResetEvent done, ChangeNotifier notifier)
	{
		FileSyncCommand.RegexNameFilter filter = new FileSyncCommand.RegexNameFilter();
		string prefix = uri.df_.Substring(0, wildcardIndex);
		string delimiter = string.IsNullOrEmpty(prefix) ? StringTable.bh(35238) : null;
		filter.amy = new GlobPattern(uri.df_.TrimEnd(new char[]
		{
			StringTable.bh(35238)[0]
		}));
		FileSyncCommand.SyncListing(uri.bqz, prefix, delimiter, new Func<string, bool>(filter.IsPatternMatch), firstFlag, secondFlag, done, notifier);
	}

	private static void SyncListing(string bucket, string prefix, string delimiter, Func<string, bool> predicate, bool firstFlag, bool secondFlag, AutoResetEvent done, ChangeNotifier notifier)
	{
		FileSyncCommand.ResponseFilterHandler handler = new FileSyncCommand.ResponseFilterHandler();
		handler.ams = predicate;
		handler.amt = bucket;
		handler.amu = notifier;
		handler.d = firstFlag;
		handler.e = secondFlag;
		handler.g = prefix;
		handler.h = done;
		handler.f = false;
		RemoteOperation operation = new RemoteOperation(handler.amt, handler.g, delimiter)
		{
			bc = new EventHandler<ResponseArgs>(handler.OnMatchingResponse),
			fr = new EventHandler(handler.OnSyncCompleted)
		};
		if (!Validator.c(operation))
		{
			ConsoleOutput.b(StringTable.bh(34933) + operation.bp_ + StringTable.bh(34996));
			handler.h.Set();
		}
	}
}

internal sealed class TextFieldAccessor : RecordFieldBase
{
	public override string TextDisplayName
	{
		get
		{
			return StringTable.bh(38566);
		}
	}

	protected override string TextHeaderText
	{
		get
		{
			return StringTable.bh(38583);
		}
	}

	protected override string TextFooterText
	{
		get
		{
			return StringTable.bh(38635);
		}
	}

	protected override string TextTooltipText
	{
		get
		{
			return StringTable.bh(38624);
		}
	}

	public override string ReadText(RecordRow row)
	{
		return row.bm;
	}

	public override void WriteText(RecordRow row, string value)
	{
		row.bm = value;
	}
}

internal sealed class EncodingFieldAccessor : RecordFieldBase
{
	public override string EncodingDisplayName
	{
		get
		{
			return StringTable.bh(39231);
		}
	}

	protected override string EncodingHeaderText
	{
		get
		{
			return StringTable.bh(39275);
		}
	}

	protected override string EncodingFooterText
	{
		get
		{
			return StringTable.bh(39400);
		}
	}

	protected override string EncodingTooltipText
	{
		get
		{
			return StringTable.bh(39393);
		}
	}

	public override string ReadEncoding(RecordRow row)
	{
		return EncodingTable.a[row.@as.k];
	}

	public override void WriteEncoding(RecordRow row, string value)
	{
		row.@as.k = EncodingTable.a[value];
	}
}

internal sealed class ContentEncodingFieldAccessor : RecordFieldBase
{
	public override string ContentEncodingDisplayName
	{
		get
		{
			return StringTable.bh(39244);
		}
	}

	protected override string ContentEncodingHeaderText
	{
		get
		{
			return StringTable.bh(39339);
		}
	}

	protected override string ContentEncodingFooterText
	{
		get
		{
			return StringTable.bh(35655);
		}
	}

	protected override string ContentEncodingTooltipText
	{
		get
		{
			return StringTable.bh(35759);
		}
	}

	public override string ReadContentEncoding(RecordRow row)
	{
		return EncodingTable.a[row.t.k];
	}

	public override void WriteContentEncoding(RecordRow row, string value)
	{
		row.t.k = EncodingTable.a[value];
	}
}

internal sealed class WidthFieldAccessor : NumericFieldBase
{
	public override string WidthDisplayName
	{
		get
		{
			return StringTable.bh(39004);
		}
	}

	protected override string WidthHeaderText
	{
		get
		{
			return StringTable.bh(39011);
		}
	}

	protected override string WidthFooterText
	{
		get
		{
			return StringTable.bh(39863);
		}
	}

	protected override string WidthTooltipText
	{
		get
		{
			return StringTable.bh(39876);
		}
	}

	public override string ReadWidth(RecordRow row)
	{
		return row.u.i.ToString();
	}

	public override void WriteWidth(RecordRow row, string value)
	{
		row.u.i = int.Parse(value);
	}
}

internal sealed class HeightFieldAccessor : NumericFieldBase
{
	public override string HeightDisplayName
	{
		get
		{
			return StringTable.bh(35585);
		}
	}

	protected override string HeightHeaderText
	{
		get
		{
			return StringTable.bh(36782);
		}
	}

	protected override string HeightFooterText
	{
		get
		{
			return StringTable.bh(36357);
		}
	}

	protected override string HeightTooltipText
	{
		get
		{
			return StringTable.bh(47065);
		}
	}

	public override string ReadHeight(RecordRow row)
	{
		return row.v.i.ToString();
	}

	public override void WriteHeight(RecordRow row, string value)
	{
		row.v.i = int.Parse(value);
	}
}
