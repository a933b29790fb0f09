/*
 * Holds the result of fetching one text resource for a bucket and object, parsed into a
 * ConditionSet by Execute, and exposes it through INamedFlag: the label is the set's message and
 * IsEnabled inspects the conditions' target types.
 */
using System.Linq;
using System.Xml.Serialization;

internal sealed class ContentRequest : JobBase, INamedFlag
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(65479) + this.BucketName + ResourceLoader.LookupString(65446) + this.ObjectKey;
	}

	public ConditionSet Content
	{
		get
		{
			return this.content;
		}
		private set
		{
			this.content = value;
		}
	}

	string INamedFlag.Label
	{
		get
		{
			ConditionSet content = this.Content;
			// Falls back to an empty string both when Execute has not filled Content and when
			// BuildMessage returns null.
			return ((content != null) ? content.BuildMessage() : null) ?? string.Empty;
		}
	}

	public bool IsEnabled
	{
		get
		{
			ConditionSet content = this.Content;
			Condition[] conditions = (content != null) ? content.Conditions : null;
			// True only when at least one condition has a Target whose Type is 1 or 2; null
			// content, a null array, null conditions and null targets never match, so this stays
			// false before Execute.
			return conditions != null && conditions.Any((Condition condition) => 2 == condition?.Target?.Type || 1 == condition?.Target?.Type);
		}
	}

	public ContentRequest(string path)
	{
		this.BucketName = path;
	}

	public ContentRequest(string path, SessionToken bucketRegion)
	{
		this.BucketName = path;
		this.ObjectKey = ((bucketRegion != null) ? bucketRegion.Key : null);
		base.VersionId = ((bucketRegion != null) ? bucketRegion.Label : null);
	}

	public override void Execute()
	{
		// The subresource is set before the cancellation check, so a cancelled request still has
		// it set, but Content remains unset.
		this.SetSubresource(ResourceLoader.LookupString(65444));
		if (base.IsCancelled)
		{
			return;
		}
		this.Begin();
		this.Content = ConditionSet.Parse(this.GetText(null, null));
		this.LogSummary(ResourceLoader.LookupString(65129) + this.BucketName + ResourceLoader.LookupString(65057) + this.ObjectKey);
	}

	private ConditionSet content;
}
