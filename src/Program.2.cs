using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class DuplicateCommand : Command {
	public override string Name {
		get {
			return "sync";
		}
	}

	protected override void PrintUsage() {
		dd.d(string.Concat(new string[]
		{
			"*Synchronise local files with a remote S3 bucket.*",
			base.x("local-path"),
			" [options]",
			this.ModeList,
			StringTable.bi(14780),
			base.b_,
			StringTable.bi(14438),
			base.b_,
			StringTable.bi(14499),
			global::x.b[GroupMode.a],
			StringTable.bi(14247),
			base.b_,
			StringTable.bi(14291),
			global::x.b[GroupMode.e].TrimEnd(new char[] { 'n' }),
			StringTable.bi(14328),
			base.b_,
			StringTable.bi(13871),
			base.b_,
			StringTable.bi(13953)
		}));
	}

	private string ModeList {
		get {
			int padWidth = global::x.b.e.Max(s => s.Length);
			return string.Join(", " + Environment.NewLine + "                 : ", (from mode in ((xj<GroupMode, string>)global::x.b).d
			select StringTable.bi(13556) + global::x.b[mode].PadRight(padWidth) + StringTable.bi(13093) + global::y.b[mode]).ToArray());
		}
	}

	protected override uint MinArgCount {
		get {
			return 4U;
		}
	}

	protected override uint Execute(string[] args) {
		PathArgument path;
		GroupMode mode;
		int count;
		this.ParseArguments(args, out path, out mode, out count);
		if (string.IsNullOrEmpty(path.bmd)) {
            fu.n("Specify a bucket name.");
			return 87U;
		}
		return this.RunSearch(path, mode, count);
	}

	private void ParseArguments(string[] args, out PathArgument path, out GroupMode mode, out int count) {
		path = new PathArgument(string.Empty);
		mode = GroupMode.g;
		count = 0;
		path = new PathArgument(args[3]);
		if (args.Length <= 4) {
			return;
		}
		string key = args[4];
		string value = string.Empty;
		if (args[4].Contains('=')) {
			key = args[4].Substring(0, args[4].IndexOf('=') + 1) + StringTable.bi(13627);
			value = args[4].Substring(args[4].IndexOf('=') + 1);
		}
		mode = global::x.b[key];
		int.TryParse(value, out count);
	}

	private uint RunSearch(PathArgument path, GroupMode mode, int count) {
		ans = cylelin.lib.LogVerbosity.WarningsAndErrors;
		int num = path.bme.IndexOfAny(new char[]
		{
			'*',
			'?'
		});
		string bmd = (num < 0) ? path.bme : path.bme.Substring(0, num);
		KeyPrefix pattern = new KeyPrefix(num >= 0 ? path.bme : StringTable.bi(13417));
		Console.WriteLine();
		SearchTask searchTask = new SearchTask(path.bmd, bmd, null) {
			aw = new EventHandler<ResultEventArgs>(delegate (object o, ResultEventArgs e) {
				this.PrintGroups(mode, count, e.a.k.Where(group => pattern.IsMatch(group.Key)).ToArray<KeyValuePair<string, List<FileEntry>>>());
			})
		};
		if (!pv.c(searchTask)) {
            dd.b("Sync failed: there were a number of errors.  Please run 'report --source=" + searchTask.cc_ + "' for details.");
			return 31U;
		}
		return 0U;
	}

	private void PrintGroups(GroupMode mode, int count, KeyValuePair<string, List<FileEntry>>[] groups) {
		foreach (KeyValuePair<string, List<FileEntry>> kvp in this.SelectGroups(mode, count, groups)) {
			if (kvp.Value.Any<FileEntry>()) {
				Console.WriteLine(Environment.NewLine + kvp.Key);
			}
			int num = kvp.Value.Count;
			foreach (FileEntry entry in kvp.Value) {
                string text = string.Format("{0:D}", num--);
				if (entry.h) {
                    text += " Excluded";
				} else if (entry.g) {
                    text += " Skipped";
				}
                string text2 = string.Empty;
				if (!entry.h) {
                    text2 = string.Concat(new string[]
					{
						string.Empty,
                        " to exclude by object ", entry.d, " with value '",
						xq.e(entry.e),
                        "' via clause ",
                        oy.f[entry.f]
					});
				}
				Console.WriteLine(string.Concat(new string[]
				{
					string.Empty,
                    StringTable.bi(12420),
					text,
                    string.Format(" {0:D}", entry.c),
					text2,
                    ": ",
                    entry.i.q_,
                    ", \"",
                    entry.b
				}));
			}
		}
	}

	private IEnumerable<KeyValuePair<string, List<FileEntry>>> SelectGroups(GroupMode mode, int count, KeyValuePair<string, List<FileEntry>>[] groups) {
		foreach (KeyValuePair<string, List<FileEntry>> group in groups) {
			List<FileEntry> value = group.Value;
			switch (mode) {
			case GroupMode.a:
				if (!value.First<FileEntry>().h) {
					yield return group;
				}
				break;
			case GroupMode.b:
				if (value.Count<FileEntry>() > 1) {
					yield return group;
				}
				break;
			case GroupMode.c:
				yield return new KeyValuePair<string, List<FileEntry>>(group.Key, (from m in value
				where m.g
				select m).ToList<FileEntry>());
				break;
			case GroupMode.d:
				yield return new KeyValuePair<string, List<FileEntry>>(group.Key, (from m in value
				where !m.g
				select m).ToList<FileEntry>());
				break;
			case GroupMode.e:
				if (value.Count<FileEntry>() >= count) {
					yield return group;
				}
				break;
			case GroupMode.f:
				if (value.Count<FileEntry>() <= count) {
					yield return group;
				}
				break;
			default:
				yield return group;
				break;
			}
		}
	}

	public DuplicateCommand() {
	}
}

internal sealed class RecursiveCommand : ScanCommand {
	public override string Name {
		get {
			return "ls";
		}
	}

	protected override uint Execute(string[] args) {
		return base.a(args, true);
	}

	public RecursiveCommand() {
	}
}

internal sealed class FlatCommand : ScanCommand {
	public override string Name {
		get {
			return "report";
		}
	}

	protected override uint Execute(string[] args) {
		return base.a(args, false);
	}

	public FlatCommand() {
	}
}

internal sealed class RemoveCommand : Command {
	public override string Name {
		get {
			return "rm";
		}
	}

	protected override void PrintUsage() {
		dd.d(string.Concat(new string[]
		{
			"*Delete an object in place by path, or delete recursively with `--recursive` by wildcard search.*",
            this.Name, " ", base.x("path"), " [options]",
            xi.r(this.Name),
            StringTable.bi(2361),
            base.b_,
            StringTable.bi(2369),
            xi.r(this.Name),
            StringTable.bi(30074),
            base.b_,
            StringTable.bi(30111),
            xi.r(this.Name),
            StringTable.bi(30153),
            base.b_,
            StringTable.bi(29722),
            xi.r(this.Name),
            StringTable.bi(27932),
            base.b_,
            StringTable.bi(27705)
		}));
	}

	protected override uint MinArgCount {
		get {
			return 4U;
		}
	}

	protected override uint Execute(string[] args) {
		PathArgument path = new PathArgument(args[3]);
		List<ErrorItem> errors = new List<ErrorItem>();
		iq.axu += new EventHandler<ItemArgs>(delegate (object sender, ItemArgs e) {
			errors.Add(e.a);
		});
		AutoResetEvent done = new AutoResetEvent(false);
		OperationRequest request = new OperationRequest
		{
			k = new EventHandler<CompletedEventArgs>(delegate (object sender, CompletedEventArgs e) {
				done.Set();
			})
		};
		if (path.e)
		{
			if (!ou.e(path, new ConfirmPrompt(RemoveCommand.Confirm), request))
			{
				done.Set();
			}
		}
		else
		{
			RemoveCommand.DeleteMatching(path, done, request);
		}
		done.WaitOne();
		if (errors.Count > 0)
		{
			ErrorItem[] array = errors.ToArray();
			string where = "errors during sync:";
			Command.abi<ErrorItem> flatten_singles = error => string.Concat(new string[]
			{
				"    ",
				error.bu_,
				" : ",
				error.bv_,
				": ",
				error.cc_,
				StringTable.bi(12489)
			});
			base.t<ErrorItem>(array, where, flatten_singles);
		}
		if (errors.Count <= 0)
		{
			return 0U;
		}
		return 31U;
	}

	private static void DeleteMatching(PathArgument path, AutoResetEvent done, OperationRequest request) {
		int num = path.di_.IndexOfAny(new char[]
		{
			'*',
			'?'
		});
		if (num < 0)
		{
			ou.a(path.bmd, new FileItem[] { new FileItem(path.bme) }, null, false, false);
			return;
		}
        string text = path.di_.Substring(0, num);
        string nmd = string.IsNullOrEmpty(text) ? "/" : null;
		KeyPrefix pattern = new KeyPrefix(path.di_.TrimEnd(new char[]
		{
			"/"[0]
		}));
		bool found = true;
		ListRequest listRequest = new ListRequest(path.bmd, text, nmd)
		{
			aw = new EventHandler<FileEventArgs>(delegate (object sender, FileEventArgs e) {
				FileItem[] matches = e.b.k.Where(item => pattern.IsMatch(item.i)).ToArray<FileItem>();
				found &= matches.Any<FileItem>();
				ou.a(path.bmd, matches, request, false, false);
			}),
			fa = new EventHandler(delegate (object sender, EventArgs e) {
				if (!found)
				{
					dd.b("No objects found in bucket '" + path.di_ + "' matching passed path string.");
					done.Set();
				}
			})
		};
		if (!pv.c(listRequest))
		{
			dd.b("Recursive erase of '" + listRequest.cc_ + StringTable.bi(27231));
		}
	}

	private static bool Confirm(object sender, ConfirmArgs args) {
		Thread.Sleep(1000);
		string str = dx.y.am.Contains<PathArgument>(args.a) ? string.Format("Confirmed for directories named ending in /" + Environment.NewLine + "& matching {0}: ", args.a) : string.Format("Confirmed files matching {0}: ", args.a);
		dd.b("Recursive delete " + str + " are you sure? Enter 'yes' Y/n:");
		Console.Write("Really delete the above (y/N)?");
		return "yes" == Console.ReadLine()?.Trim(new char[]
		{
			'\''
		}).ToLower();
	}

	public RemoveCommand() {
	}
}
