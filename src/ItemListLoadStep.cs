/*
 * Loads every bucket configuration item one page at a time. Each request after the first carries
 * the previous page's continuation token, and the items from all pages are gathered in order.
 * Loading ends when a page is not truncated or the job is stopping.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
internal sealed class ItemListLoadStep : JobBase
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(52486) + this.BucketName;
	}

	public BucketConfigItem[] Items
	{
		get
		{
			return this.items;
		}
		private set
		{
			this.items = value;
		}
	}

	public override void Execute()
	{
		if (this.IsCancelled)
		{
			return;
		}
		base.Begin();
		BucketConfigPage page = new BucketConfigPage();
		List<BucketConfigItem> list = new List<BucketConfigItem>();
		do
		{
			// When the token is null or empty, the request is sent without the parameter.
			if (!string.IsNullOrEmpty(page.ContinuationToken))
			{
				base.SetParameter(ResourceLoader.LookupString(52672), page.ContinuationToken);
			}
			// -1 is passed to GetText as is; each page's items are appended in order.
			page = BucketConfigPage.Parse(base.GetText(-1, null));
			list.AddRange(page.Items);
		}
		while (page.IsTruncated && !this.IsStopping);
		this.Items = list.ToArray();
		// The item count fills the placeholder in the format string, and the bucket name is
		// appended after it.
		string message = string.Format(ResourceLoader.LookupString(52266), this.Items.Count<BucketConfigItem>()) + ResourceLoader.LookupString(52474) + this.BucketName;
		base.LogSummary(message);
	}

	private BucketConfigItem[] items;
}
