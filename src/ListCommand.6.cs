using System;
using System.Linq;

sealed class ListCommand : Command {
	ListOptions options;
	PathArgument target;

	public ListCommand()
	{
		this.options = new ListOptions(string.Empty);
		target = new PathArgument(string.Empty);
	}

    public override string Name => (StringTable.bi(10323));
	protected override void PrintUsage() => dd.d(StringTable.bi(10347) + this.Name + StringTable.bi(10368) + this.x(StringTable.bi(10412)) + StringTable.bi(10427) + b_ + StringTable.bi(7531) + b_ + StringTable.bi(7574) + b_ + StringTable.bi(7651) + b_ + StringTable.bi(4765) + b_ + StringTable.bi(4833));

	protected override uint MinimumArgumentCount => 3u;

	protected override uint Execute(string[] args)
	{
		ans = cylelin.lib.LogVerbosity.WarningsAndErrors;
		if (args.Length > 3) target = new PathArgument(args[3]);
		if (args.Length > 4) this.options = new ListOptions(args[4]);
		// Without a bucket name the command lists buckets instead of objects.
		if (!string.IsNullOrEmpty(target.bmd)) return this.ListObjects();
		return this.ListBuckets();
	}

	uint ListBuckets()
	{
		Console.WriteLine(); var session = new AccountSession(); if (!pv.c(session)) {dd.b(StringTable.bi(4571) + session.cc_ + StringTable.bi(2203)); return 31u;}
		Console.WriteLine(string.Join((string)null, session.an_.bgb.Select(_ => _.bge + StringTable.bi(10350)))); return 0u;
	}

	uint ListObjects()
	{
		// Everything before the first '*' or '?' is sent as the listing prefix; the full pattern
		// is then checked per key.
		int wildcard = target.di_.IndexOfAny(new char[] { '*', '?' });
		string prefix = wildcard < 0 ? target.di_ : target.di_.Substring(0, wildcard);
		KeyPrefix matcher = new KeyPrefix(wildcard < 0 ? StringTable.bi(2192) : target.di_.TrimEnd(StringTable.bi(2196)[0]));
		bool found = true;
		Console.WriteLine();
		ListRequest request = new ListRequest(target.bmd, prefix, StringTable.bi(2196))
		{
			aw = (sender, e) =>
			{
				FileItem[] matched = e.b.k.Where(x => matcher.IsMatch(x.i)).ToArray();
				// Stays true only if every page had a match; an empty page triggers the not-found
				// message at the end.
				found &= matched.Any();
				this.PrintItems(matched, prefix);
			},
			fa = (sender, e) =>
			{
				if (found) return;
				dd.b(StringTable.bi(9264) + target.di_ + StringTable.bi(9081));
			}
		};
		if (pv.c(request)) return 0u;
		dd.b(StringTable.bi(2194) + request.cc_ + StringTable.bi(2250));
		return 31u;
	}

	void PrintItems(FileItem[] items, string prefix)
	{
		if (items == null || items.Length == 0) return;
		// Widths are computed per page of results, so columns line up only within one page.
		var nameWidth = System.Linq.Enumerable.Max(items, _ => _.i.Length);
		var keyWidth = System.Linq.Enumerable.Max(items, _ => tw.k(_.i).Length);
		var sizeWidth = System.Linq.Enumerable.Max(items, _ => _.bhr.ToString().Length);
		var sizeTextWidth = System.Linq.Enumerable.Max(items, _ => xq.e(_.bhr).Length);
		var dateWidth = System.Linq.Enumerable.Max(items, _ => _.bhq.ToString(StringTable.bi(9230)).Length);
		var classWidth = System.Linq.Enumerable.Max(items, _ => oy.f[_.bht].Length);
		var sorted = System.Linq.Enumerable.ToList(items);
		if (this.options.q) sorted = sorted.OrderBy(_ => _.bhr).ToList();
		if (this.options.r) sorted = sorted.OrderBy(_ => _.bhq).ToList();
		if (this.options.s) sorted = sorted.OrderBy(_ => _.bht).ToList();
		// Reverses whatever order was applied above; with no sort flag it reverses the listing
		// order.
		if (this.options.t == 1) sorted.Reverse();
		// Runs last and is stable, so folders come first while the chosen size, date or class
		// order is kept within each group.
		sorted = sorted.OrderBy(_ => !_.m ? 1 : 0).ToList();
		foreach (var item in sorted)
		{
			ConsoleColor color = item.m ? ConsoleColor.Yellow : ConsoleColor.White;
			if (this.options.o) dd.a(color, item.i.PadRight(nameWidth + 2));
			else
			{
				var relative = tw.d(item.i, prefix);
				// An empty relative name is the prefix entry itself, which is skipped instead of
				// printed as a blank row.
				if (string.IsNullOrEmpty(relative)) continue;
				dd.a(color, relative.PadRight(keyWidth + 2));
			}
			// Folders get no size, date or class columns.
			if (item.m) {Console.WriteLine(); continue;}
			if (this.options.k) Console.Write(item.bhr.ToString().PadLeft(sizeWidth + 2));
			if (this.options.l) Console.Write(xq.e(item.bhr).PadLeft(sizeTextWidth + 2));
			if (this.options.m) Console.Write(item.bhq.ToString(StringTable.bi(2272)).PadLeft(dateWidth + 2));
			if (this.options.n) Console.Write(oy.f[item.bht].PadLeft(classWidth + 2));
			Console.WriteLine();
		}
	}
}
