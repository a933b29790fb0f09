using System;
using System.Linq;

sealed class SettingPairSender : JobBase {
	private readonly SettingPairSet pairs;

	protected override string Describe() {
		return ResourceLoader.LookupString(71182) + BucketName + ResourceLoader.LookupString(71419) + SessionKey;
	}

	public override void DoRun() {
		if (IsCancelled) return;

		StartLogging();
		// The whole set is sent as one block with an opening and closing wrapper around the pairs'
		// XML.
		UploadContent(pairs.ToBlockText(), null);
		Log(String.Concat(ResourceLoader.LookupString(71417), BucketName, ResourceLoader.LookupString(67421), SessionKey));
	}
}

sealed class PendingSettingSync : JobBase {
	protected override string Describe() {
		return ResourceLoader.LookupString(67392) + BucketName + ResourceLoader.LookupString(67360) + SessionKey;
	}

	public override void DoRun() {
		if (IsCancelled) return;

		StartLogging();
		// The stored list is removed entirely; nothing is uploaded in its place.
		DeleteContent(null);
		Log(String.Concat(ResourceLoader.LookupString(67374), BucketName, ResourceLoader.LookupString(67338), SessionKey));
	}
}
