/*
 * Defines two one-step jobs on one stored object: one uploads a settings set as block text, and
 * the other deletes the object. Each returns at once if cancelled; otherwise it calls Begin, does
 * its single operation and logs a summary naming bucket and key.
 */
using System;
using System.Linq;

sealed class SettingPairSender : JobBase {
	private readonly SettingPairSet pairs;

	protected override string Label() {
		return ResourceLoader.LookupString(71182) + BucketName + ResourceLoader.LookupString(71419) + ObjectKey;
	}

	public override void Execute() {
		if (IsCancelled) return;

		Begin();
		PutText(pairs.ToBlockText(), null);
		LogSummary(String.Concat(ResourceLoader.LookupString(71417), BucketName, ResourceLoader.LookupString(67421), ObjectKey));
	}
}

sealed class PendingSettingSync : JobBase {
	protected override string Label() {
		return ResourceLoader.LookupString(67392) + BucketName + ResourceLoader.LookupString(67360) + ObjectKey;
	}

	public override void Execute() {
		if (IsCancelled) return;

		Begin();
		DeleteText(null);
		LogSummary(String.Concat(ResourceLoader.LookupString(67374), BucketName, ResourceLoader.LookupString(67338), ObjectKey));
	}
}
