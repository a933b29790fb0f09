using System;
using System.Linq;

sealed class SettingPairSender : JobBase {
	private readonly SettingPairSet pairs;

	protected override string Label() {
		return ResourceLoader.LookupString(71182) + bs_ + ResourceLoader.LookupString(71419) + ObjectKey;
	}

	public override void Execute() {
		if (IsCancelled) return;

		aw();
		// The whole set is sent as one block with an opening and closing wrapper around the pairs'
		// XML.
		al(pairs.ToBlockText(), null);
		ax(String.Concat(ResourceLoader.LookupString(71417), bs_, ResourceLoader.LookupString(67421), ObjectKey));
	}
}

sealed class PendingSettingSync : JobBase {
	protected override string Label() {
		return ResourceLoader.LookupString(67392) + bs_ + ResourceLoader.LookupString(67360) + ObjectKey;
	}

	public override void Execute() {
		if (IsCancelled) return;

		aw();
		// The stored list is removed entirely; nothing is uploaded in its place.
		ak(null);
		ax(String.Concat(ResourceLoader.LookupString(67374), bs_, ResourceLoader.LookupString(67338), ObjectKey));
	}
}
