using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

/// <summary>
/// Downloads one object or every object matching a wildcard pattern, then reports any recorded
/// changes.
/// </summary>
internal sealed class GetCommand : CommandBase {
	public override string CommandName => Localizer.bh(11965);

	protected override void PrintHelp() {
		dh.d(string.Concat(new string[] { Localizer.bh(12005), this.CommandName, Localizer.bh(11982), this.x(Localizer.bh(12059)), Localizer.bh(12134), zy.s(this.CommandName), Localizer.bh(8281), b_, Localizer.bh(8369), zy.s(this.CommandName), Localizer.bh(8344), b_, Localizer.bh(8445), zy.s(this.CommandName), Localizer.bh(8503), b_, Localizer.bh(8495), zy.s(this.CommandName), Localizer.bh(8568), b_, Localizer.bh(8530) }));
	}

	protected override uint MinimumArgumentCount => 5;

	protected override uint Run(string[] args) {
		mc.a += CommandBase.u;

		// Both download paths signal this event when they finish, so the command blocks until the
		// work is done.
		AutoResetEvent finished = new AutoResetEvent(false);
		List<ChangeRecord> changes = new List<ChangeRecord>();

		GlobSpec source = new GlobSpec(args[3]);
		string target = args[4].TrimEnd('\\', '"');

		iy.bcc += (sender, e) => changes.Add(e.a);

		@is options = new @is { o = true, k = (sender, e) => finished.Set() };

		// When du_ is set, the whole source goes to qm.b; otherwise objects are resolved by
		// pattern.
		if (source.du_) {
			qm.b(source, null, target, options);
		} else {
			this.DownloadMatching(source, target, options, finished);
		}

		// Waits with no timeout, so a path that never calls Set leaves the command hanging.
		finished.WaitOne();

		if (changes.Count > 0) {
			this.t<ChangeRecord>(changes.ToArray(), Localizer.bh(8674), change => string.Concat(new string[] { Localizer.bh(8987), change.bo_, Localizer.bh(7936), change.bp_, Localizer.bh(8121), change.br_, Localizer.bh(8159), change.bw_, Localizer.bh(8131) }));
		}

		// Any recorded change turns the exit code into 31, even if the download succeeded.
		return changes.Count > 0 ? 31u : 0u;
	}

	private void DownloadMatching(GlobSpec source, string target, @is options, AutoResetEvent finished) {
		int wildcard = source.btq.IndexOfAny(new[] { '*', '?' });

		// A plain key with no wildcard is fetched directly and skips the listing.
		if (wildcard < 0 && !wa.g(source.btq)) {
			string localPath = wd.a(target, wa.k(source.btq));
			qm.d(source.btp, new FileItem(source.btq), localPath, options, null, default(DateTime?), null);
			return;
		}

		string prefix = wildcard >= 0 ? source.btq.Substring(0, wildcard) : source.btq;
		// The delimiter is only set when the pattern starts with a wildcard, which keeps that
		// listing to the top level.
		string delimiter = string.IsNullOrEmpty(prefix) ? Localizer.bh(9024) : null;
		PathPattern pattern = new PathPattern(wildcard >= 0 ? source.btq.TrimEnd(Localizer.bh(9024)[0]) : Localizer.bh(9033));

		bool found = true;

		WatchSession session = new WatchSession(source.btp, prefix, delimiter) {
			aw = (sender, e) => {
				FileItem[] files = e.b.k.Where(file => pattern.IsMatch(file.i)).ToArray();
				qm.c(source, files, target, options, null);
				// found stays true only while every page has a match, so one empty page reports
				// not found when listing ends.
				found &= files.Any();
			},
			fk = (sender, e) => {
				if (!found) {
					dh.b(string.Concat(Localizer.bh(8142), source.ds_, Localizer.bh(4185)));
					// The event is only set here when nothing matched; otherwise completion comes
					// through options.k.
					finished.Set();
				}
			}
		};

		if (!Validator.c(session)) {
			dh.b(string.Concat(Localizer.bh(9143), session.bw_, Localizer.bh(9154)));
		}
	}
}
