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

	public rg[] Items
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
		rh page = new rh();
		List<rg> list = new List<rg>();
		// Each pass after the first sends the previous page's c value as a parameter.
		do
		{
			if (!string.IsNullOrEmpty(page.c))
			{
				base.SetParameter(ResourceLoader.LookupString(52672), page.c);
			}
			// -1 is passed to GetText as is; each page's items are appended in order.
			page = rh.a(base.GetText(-1, null));
			list.AddRange(page.d);
		}
		while (page.blx && !this.IsStopping);
		this.Items = list.ToArray();
		// The count reported is the total across all pages fetched.
		string message = string.Format(ResourceLoader.LookupString(52266), this.Items.Count<rg>()) + ResourceLoader.LookupString(52474) + this.BucketName;
		base.LogSummary(message);
	}

	private rg[] items;
}
