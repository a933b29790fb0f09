/// <summary>
/// Copies an object while replacing only its options.
/// </summary>
internal sealed class CopyOptionsCommand : PathCommandBase {
	public override string CommandName => Localizer.bh(47103);

	protected override void PrintHelp() {
		dh.d(string.Concat(new string[] { Localizer.bh(47086), this.x(Localizer.bh(43010)), Localizer.bh(43111), b_, Localizer.bh(43791), b_, Localizer.bh(43884), b_, Localizer.bh(43851) }));
	}

	protected override uint MinimumArgumentCount => 4;

	protected override uint Run(string[] args) {
		vj request;

		// An argument that ai.b cannot parse gets exit code 87.
		if (!ai.b(args[3], out request)) {
			return 87;
		}

		if (args.Length > 4) {
			request = WithOptions(request, vp.e(args[4]));
		}

		gd.l(string.Concat(Localizer.bh(43922), request.e()));
		return this.a(request, true);
	}

	/// <summary>
	/// Copies every field of the request into a new one, changing only brt.
	/// </summary>
	private static vj WithOptions(vj request, vp options) {
		return new vj { brp = request.brp, brq = request.brq, brr = request.brr, brs = request.brs, brt = options, f = request.f };
	}
}
