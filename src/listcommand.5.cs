using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

/// <summary>
/// Lists buckets, or lists objects under a prefix with optional columns and sorting.
/// </summary>
internal sealed class ListCommand : CommandBase {
	private af options;
	private GlobSpec path;

	public override string CommandName => Localizer.bh(4165);

	protected override void PrintHelp() {
		dh.d(string.Concat(new string[] { Localizer.bh(5314), this.CommandName, Localizer.bh(5477), this.x(Localizer.bh(5457)), Localizer.bh(5452), b_, Localizer.bh(2175), b_, Localizer.bh(2387), b_, Localizer.bh(2441), b_, Localizer.bh(2589), b_, Localizer.bh(2751) }));
	}

	protected override uint MinimumArgumentCount => 3;

	public ListCommand() {
		this.options = new af(string.Empty);
		this.path = new GlobSpec(string.Empty);
	}

	protected override uint Run(string[] args) {
		arj = LogVerbosity.WarningsAndErrors;

		// Path and options are optional, and the constructor's empty values stand in when they are
		// missing.
		if (args.Length > 3) {
			this.path = new GlobSpec(args[3]);
		}

		if (args.Length > 4) {
			this.options = new af(args[4]);
		}

		// Without a bucket name in the path, the command lists buckets.
		if (!string.IsNullOrEmpty(this.path.btp)) {
			return this.ListObjects();
		}

		return this.ListBuckets();
	}

	private uint ListBuckets() {
		Console.WriteLine();

		kl request = new kl();

		if (!Validator.c(request)) {
			dh.b(string.Concat(Localizer.bh(2691), request.bw_, Localizer.bh(2786)));
			return 31;
		}

		sm[] buckets = request.aj_.bly;

		Console.WriteLine(string.Join(string.Empty, buckets.Select(bucket => string.Concat(bucket.bmb, Localizer.bh(9317)))));
		return 0;
	}

	private uint ListObjects() {
		int wildcard = this.path.ds_.IndexOfAny(new[] { '*', '?' });
		// For "logs/a*.txt" the prefix is "logs/a", and the full pattern then filters what the
		// listing returns.
		string prefix = wildcard < 0 ? this.path.ds_ : this.path.ds_.Substring(0, wildcard);
		PathPattern pattern = new PathPattern(wildcard < 0 ? Localizer.bh(2850) : this.path.ds_.TrimEnd(Localizer.bh(2799)[0]));

		bool found = true;

		Console.WriteLine();

		WatchSession session = new WatchSession(this.path.btp, prefix, Localizer.bh(2799)) {
			aw = (sender, e) => {
				FileItem[] files = e.b.k.Where(file => pattern.IsMatch(file.i)).ToArray();
				this.PrintFiles(files, prefix);
				found &= files.Any();
			},
			fk = (sender, e) => {
				if (!found) {
					dh.b(string.Concat(Localizer.bh(9308), this.path.ds_, Localizer.bh(4958)));
				}
			}
		};

		if (!Validator.c(session)) {
			dh.b(string.Concat(Localizer.bh(2848), session.bw_, Localizer.bh(2824)));
			return 31;
		}

		return 0;
	}

	private void PrintFiles(FileItem[] files, string prefix) {
		if (files == null || files.Length == 0) {
			return;
		}

		// Column widths are measured over every file in this batch before any are skipped, so
		// widths can exceed what is printed.
		int nameWidth = files.Max(file => file.i.Length);
		int keyWidth = files.Max(file => wa.k(file.i).Length);
		int sizeWidth = files.Max(file => file.bno.ToString().Length);
		int humanSizeWidth = files.Max(file => aaa.e(file.bno).Length);
		int modifiedWidth = files.Max(file => file.bnn.ToString(Localizer.bh(9382)).Length);
		int storageClassWidth = files.Max(file => qp.f[file.bnq].Length);

		List<FileItem> items = files.ToList();

		// The sorts run one after another and each replaces the last; OrderBy is stable, so the
		// last active key wins and earlier keys break ties.
		if (this.options.q) {
			items = items.OrderBy(file => file.bno).ToList();
		}

		if (this.options.r) {
			items = items.OrderBy(file => file.bnn).ToList();
		}

		if (this.options.s) {
			items = items.OrderBy(file => file.bnq).ToList();
		}

		// A value of 1 in t reverses whatever order the sorts produced.
		if (this.options.t == 1) {
			items.Reverse();
		}

		// Folders move ahead of files, and the stable sort keeps the order within each group.
		items = items.OrderBy(file => file.m ? 0 : 1).ToList();

		foreach (FileItem item in items) {
			ConsoleColor color = item.m ? ConsoleColor.Yellow : ConsoleColor.White;

			if (this.options.o) {
				dh.a(color, item.i.PadRight(nameWidth + 2));
			} else {
				string name = wa.d(item.i, prefix);

				// An entry whose name becomes empty once the prefix is removed, such as the prefix
				// folder itself, is skipped.
				if (string.IsNullOrEmpty(name)) {
					continue;
				}

				dh.a(color, name.PadRight(keyWidth + 2));
			}

			// Folders get no size, date or class columns.
			if (item.m) {
				Console.WriteLine();
				continue;
			}

			if (this.options.k) {
				Console.Write(item.bno.ToString().PadLeft(sizeWidth + 2));
			}

			if (this.options.l) {
				Console.Write(aaa.e(item.bno).PadLeft(humanSizeWidth + 2));
			}

			if (this.options.m) {
				Console.Write(item.bnn.ToString(Localizer.bh(2939)).PadLeft(modifiedWidth + 2));
			}

			if (this.options.n) {
				Console.Write(qp.f[item.bnq].PadLeft(storageClassWidth + 2));
			}

			Console.WriteLine();
		}
	}
}
