using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

sealed class DownloadCommand : Command {
    public override string Name => (StringTable.bi(12542));
	protected override void PrintUsage() => dd.d(StringTable.bi(12529) + this.Name + StringTable.bi(12078) + this.x(StringTable.bi(12084)) + StringTable.bi(12115) + xi.r(this.Name) + StringTable.bi(11894) + b_ + StringTable.bi(11930) + xi.r(this.Name) + StringTable.bi(11994) + b_ + StringTable.bi(11629) + xi.r(this.Name) + StringTable.bi(11388) + b_ + StringTable.bi(11396) + xi.r(this.Name) + StringTable.bi(24925) + b_ + StringTable.bi(24939));

	protected override uint MinimumArgumentCount => 5u;

	protected override uint Execute(string[] args)
	{
		PathArgument source = new PathArgument(args[3]);
		string destination = args[4].TrimEnd('\\', '"');
		List<ErrorItem> errors = new List<ErrorItem>();
		// Failed transfers are collected here and reported after the wait, so the exit code
		// reflects every failure, not just the first.
		iq.axu += (sender, e) => errors.Add(e.a);
		lu.a += Command.u;
		AutoResetEvent done = new AutoResetEvent(false);
		TransferSettings settings = new TransferSettings() { o = true, k = (sender, e) => done.Set() };
		if (source.e)
			ov.c(source, null, destination, settings);
		else
			this.DownloadWildcard(source, destination, settings, done);
		// Blocks until a transfer callback or the not-found path signals; if neither fires, the
		// command never returns.
		done.WaitOne();
		if (errors.Count > 0)
			this.t<ErrorItem>(errors.ToArray(), StringTable.bi(24580), _ => StringTable.bi(11095) + _.bu_ + StringTable.bi(5327) + _.bv_ + StringTable.bi(5321) + _.bx_ + StringTable.bi(5313) + _.cc_ + StringTable.bi(5009));
		return errors.Count > 0 ? 31u : 0u;
	}

	void DownloadWildcard(PathArgument source, string destination, TransferSettings settings, AutoResetEvent done)
	{
		int wildcard = source.bme.IndexOfAny(new char[] { '*', '?' });
		// No wildcard and not a folder path: the key is downloaded as a single file named after
		// its last segment.
		if (wildcard < 0 && !tw.g(source.bme))
		{
			ov.e(source.bmd, new FileItem(source.bme), tz.a(destination, tw.k(source.bme)), settings, null, default(DateTime?), null);
			return;
		}
		string prefix = wildcard >= 0 ? source.bme.Substring(0, wildcard) : source.bme;
		// A delimiter is only set when the pattern starts with a wildcard, limiting the listing to
		// one level at the top.
		string delimiter = string.IsNullOrEmpty(prefix) ? StringTable.bi(24720) : null;
		KeyPrefix matcher = new KeyPrefix(wildcard >= 0 ? source.bme.TrimEnd(StringTable.bi(24720)[0]) : StringTable.bi(24765));
		bool found = true;
		ListRequest request = new ListRequest(source.bmd, prefix, delimiter)
		{
			aw = (sender, e) =>
			{
				FileItem[] matched = e.b.k.Where(x => matcher.IsMatch(x.i)).ToArray();
				// Stays true only while every listed page has at least one match; one empty page
				// clears it for good.
				found &= matched.Any();
				ov.d(source, matched, destination, settings, null);
			},
			fa = (sender, e) =>
			{
				// When something matched, the transfer completion signals done instead, so this
				// returns without setting it.
				if (found) return;
				dd.b(StringTable.bi(11182) + source.di_ + StringTable.bi(10303));
				done.Set();
			}
		};
		if (!pv.c(request))
			dd.b(StringTable.bi(24771) + request.cc_ + StringTable.bi(24391));
	}
}
