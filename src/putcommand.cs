using System;

/// <summary>
/// Uploads one local path to a bucket location.
/// </summary>
internal sealed class PutCommand : PathCommandBase {
	public override string CommandName => Localizer.bh(3213);

	protected override void PrintHelp() {
		dh.d(string.Concat(new string[] { Localizer.bh(3318), this.CommandName, Localizer.bh(196), this.x(Localizer.bh(202)), Localizer.bh(297), b_, Localizer.bh(1398), b_, Localizer.bh(1345), b_, Localizer.bh(32615), b_, Localizer.bh(28525) }));
	}

	/// <summary>
	/// The sixth argument is optional, and without it the options have bsj set to false.
	/// </summary>
	private vp ReadOptions(string[] args) {
		if (args.Length >= 6) {
			return vp.e(args[5]);
		}

		return new vp { bsj = false };
	}

	protected override uint MinimumArgumentCount => 5;

	protected override uint Run(string[] args) {
		// A wildcard in the destination gets exit code 87.
		if (args[4].IndexOfAny(new[] { '*', '?' }) > -1) {
			gd.m(Localizer.bh(48658));
			return 87;
		}

		vj request = new vj();
		request.brr = args[3].TrimEnd('\\', '"');
		request.brs = args[4].TrimEnd('\\', '"');
		request.brt = this.ReadOptions(args);

		return this.a(request, false);
	}
}
