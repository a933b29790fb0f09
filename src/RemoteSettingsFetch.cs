/*
 * Fetches a stored object's settings pairs over HTTP and keeps them in FetchedPairs. The
 * constructor records bucket, key and version from the token; Execute then makes one ranged
 * request, parses the body with SettingPairSet.FromXml and logs the pair count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

sealed class RemoteSettingsFetch : JobBase {
	public SettingPair[] FetchedPairs { get { return _fetchedPairs; } private set { _fetchedPairs = value; } }

	protected override string Label() {
		return ResourceLoader.LookupString(71292) + BucketName + ResourceLoader.LookupString(71274) + ObjectKey;
	}

	private SettingPair[] _fetchedPairs = new SettingPair[0];

	public RemoteSettingsFetch(string bucketName, SessionToken token) {
		BucketName = bucketName;
		if (token != null) {
			ObjectKey = token.Key;
			VersionId = token.Label;
		}
		SetSubresource(ResourceLoader.LookupString(71272));
	}

	public override void Execute() {
		if (IsCancelled) return;

		Begin();
		try {
			HttpWebRequest request = SendRequest(ResourceLoader.LookupString(71261), null, null, null);
			// Asks only for bytes 0 through 16383, which is the first 16384 bytes of the body.
			request.AddRange(0, 16383);

			using (var response = GetResponse(request))
			using (var reader = new StreamReader(response.GetResponseStream())) {
				FetchedPairs = SettingPairSet.FromXml(reader.ReadToEnd()).Pairs;
			}
		}
		catch (WebException ex) {
			ReadError(ex);
			// One error code is tolerated: FetchedPairs then keeps its prior value and the summary
			// is still logged. Any other code propagates.
			if (ResourceLoader.LookupString(71222) != ErrorCode)
				throw;
		}

		LogSummary(String.Format(ResourceLoader.LookupString(71227), FetchedPairs.Count(), BucketName, ObjectKey));
	}
}
