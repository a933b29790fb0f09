using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Uploads local files that match a mask to a bucket path and reports changes.
/// </summary>
internal sealed class SyncCommand : CommandBase {
	public override string CommandName => Localizer.bh(3382);

	protected override void PrintHelp() {
		dh.d(string.Concat(new string[] { Localizer.bh(3367), this.CommandName, Localizer.bh(3580), this.x(Localizer.bh(3542)), Localizer.bh(3531), b_, Localizer.bh(3861), b_, Localizer.bh(3949), b_, Localizer.bh(1095), b_, Localizer.bh(1173) }));
	}

	protected override uint MinimumArgumentCount => 5;

	protected override uint Run(string[] args) {
		string directory;
		string mask;

		SplitPath(args[3], out directory, out mask);

		string[] files = wd.m(directory, mask);

		// No matching files is not an error and returns 0 before any events are hooked.
		if (files.Length < 1) {
			gd.l(Localizer.bh(1253));
			return 0;
		}

		List<ChangeRecord> changes = new List<ChangeRecord>();

		mc.a += CommandBase.u;
		GlobSpec target = new GlobSpec(args[4]);

		AutoResetEvent finished = new AutoResetEvent(false);

		iy.bcc += (sender, e) => changes.Add(e.a);
		// qn signals this event when it finishes, and WaitOne below then returns.
		qn.bis += (sender, e) => finished.Set();

		qn.a(target.btp, target.ds_, files);

		finished.WaitOne();

		if (changes.Count > 0) {
			this.t<ChangeRecord>(changes.ToArray(), Localizer.bh(1524), change => string.Concat(new string[] { Localizer.bh(28862), change.br_, Localizer.bh(28825), change.bo_, Localizer.bh(28801), change.bp_, Localizer.bh(28815), change.bw_, Localizer.bh(28915) }));
		}

		// Any recorded change gives exit code 31.
		return changes.Count > 0 ? 31u : 0u;
	}

	private static void SplitPath(string input, out string directory, out string mask) {
		string path = input.TrimEnd('\\', '"');

		// An existing directory is taken whole with a default mask.
		if (wd.e(path)) {
			directory = path;
			mask = Localizer.bh(28743);
			return;
		}

		int separator = path.LastIndexOf(Path.DirectorySeparatorChar);

		// A separator at index 0 or 1 is not used as a split, so the whole input becomes the mask
		// with a default directory.
		if (separator > 1) {
			directory = path.Substring(0, separator);
			mask = path.Substring(separator + 1);
		} else {
			directory = Localizer.bh(28852);
			mask = path;
		}

		// A directory ending in this suffix gets another piece appended before it is enumerated.
		if (directory.EndsWith(Localizer.bh(28850))) {
			directory = string.Concat(directory, Localizer.bh(28848));
		}
	}
}
