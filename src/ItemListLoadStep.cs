using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
internal sealed class ItemListLoadStep : JobBase
{
	protected override string Label()
	{
		return ResourceLoader.LookupString(52486) + this.bs_;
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
		base.aw();
		rh page = new rh();
		List<rg> list = new List<rg>();
		// Each pass after the first sends the previous page's c value as a parameter.
		do
		{
			if (!string.IsNullOrEmpty(page.c))
			{
				base.SetParameter(ResourceLoader.LookupString(52672), page.c);
			}
			// -1 is passed to aj as is; each page's items are appended in order.
			page = rh.a(base.aj(-1, null));
			list.AddRange(page.d);
		}
		while (page.blx && !this.bk_);
		this.Items = list.ToArray();
		// The count reported is the total across all pages fetched.
		string message = string.Format(ResourceLoader.LookupString(52266), this.Items.Count<rg>()) + ResourceLoader.LookupString(52474) + this.bs_;
		base.ax(message);
	}

	private rg[] items;
}
