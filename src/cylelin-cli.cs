/*
 * The code talks to a paged XML service through tasks derived from ServiceRequest, and parses each
 * reply into small record classes. Each task sets named parameters, calls GetText and reads the
 * reply text with XmlLoader. The fetch tasks loop page by page, sending the continuation value
 * from the previous parsed page with the next request, and gather every page into one array that
 * is published only after the loop ends. The update, delete and create tasks send one request,
 * discard the reply and log a summary. Every Execute returns at once when IsCancelled is set, and
 * calls Begin before setting any parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// One page of AnchorEntry results parsed from a reply, together with the paging flag and the token
/// for the next request.
/// </summary>
internal sealed class ItemPage
{
    public AnchorEntry[] Items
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

    /// <summary>
    /// Looks up one named child of the document element. If that child is absent, a default page
    /// comes back with no items, a null NextToken and IsLastPage false, which ends the caller's
    /// paging loop.
    /// </summary>
    public static ItemPage Parse(string xml)
    {
        System.Xml.XmlElement element = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(61928)];
        if (element != null)
        {
            ItemPage page = new ItemPage();
            // Each matching child becomes an AnchorEntry through AnchorEntry.FromXml, and the
            // result replaces the empty default array.
            page.Items = XmlExtensions.GetChildList<AnchorEntry>(element, ResourceLoader.LookupString(61550), node => AnchorEntry.FromXml(node));
            page.IsLastPage = XmlExtensions.GetChildBool(element, ResourceLoader.LookupString(61525));
            System.Xml.XmlElement tokenElement = element[ResourceLoader.LookupString(61529)];
            // A missing token element gives null, which Execute handles like an empty token by
            // removing the parameter.
            page.NextToken = (tokenElement != null) ? tokenElement.InnerText : null;
            return page;
        }
        return new ItemPage();
    }

    /// <summary>
    /// Starts empty so that a page built without a matching element still adds zero items in
    /// AddRange.
    /// </summary>
    private AnchorEntry[] items = new AnchorEntry[0];

    public string NextToken;

    public bool IsLastPage;
}

/// <summary>
/// Gathers AnchorEntry items for one source across as many reply pages as the service returns.
/// </summary>
internal sealed class FetchItemsTask : ServiceRequest
{
    public FetchItemsTask(string source) : base(ResourceLoader.LookupString(62155))
    {
        this.source = source;
    }

    public AnchorEntry[] RequestPath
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

    protected override string Label()
    {
        return ResourceLoader.LookupString(62176) + this.source;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }
        this.Begin();
        // The source parameter stays set for every page request; only the token parameter changes
        // between iterations.
        this.SetParameter(ResourceLoader.LookupString(61823), this.source);
        System.Collections.Generic.List<AnchorEntry> list = new System.Collections.Generic.List<AnchorEntry>();
        // An empty starting page has a null NextToken, so the first request goes out without a
        // token parameter.
        ItemPage page = new ItemPage();
        do
        {
            // Sends the previous reply's token with the next request; when there is none, the
            // parameter is removed so a token left from an earlier page is not sent again.
            if (!string.IsNullOrEmpty(page.NextToken))
            {
                this.SetParameter(ResourceLoader.LookupString(61784), page.NextToken);
            }
            else
            {
                this.RemoveParameter(ResourceLoader.LookupString(61784));
            }
            // Reply text is read as XML; -1 and null are passed unchanged, and their meaning lies
            // in GetText, not here.
            page = ItemPage.Parse(this.GetText(new int?(-1), null));
            // Items accumulate in reply order, so pages of 50, 50 and 12 items give a list of 112.
            list.AddRange(page.Items);
        }
        while (page.IsLastPage && !this.IsStopping);
        // RequestPath holds the gathered items here, not a path; it is set only after paging ends,
        // so a stop through IsStopping still publishes the pages already read.
        this.RequestPath = list.ToArray();
        // The count logged is the length of the published array, with the source as the second
        // format argument.
        this.LogSummary(string.Format(ResourceLoader.LookupString(61763), this.RequestPath.Length, this.source));
    }

    private readonly string source;

    /// <summary>
    /// Stays empty until Execute finishes paging, so reading RequestPath before then, or after a
    /// cancelled run, gives zero items.
    /// </summary>
    private AnchorEntry[] items = new AnchorEntry[0];
}

/// <summary>
/// Sends one request carrying a key and a name, then logs a summary; the reply text from GetText is
/// not used.
/// </summary>
internal sealed class UpdateItemTask : ServiceRequest
{
    public UpdateItemTask(string key, string name) : base(ResourceLoader.LookupString(61896))
    {
        this.key = key;
        this.name = name;
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(61939) + this.name + ResourceLoader.LookupString(61893) + this.key;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }
        this.Begin();
        this.SetParameter(ResourceLoader.LookupString(61865), this.key);
        this.SetParameter(ResourceLoader.LookupString(61860), this.name);
        // Passes null for both arguments, where the paging tasks pass -1 as the first; the effect
        // of each is decided inside GetText.
        this.GetText(null, null);
        this.LogSummary(ResourceLoader.LookupString(61854) + this.name + ResourceLoader.LookupString(61563) + this.key);
    }

    private readonly string key;

    private readonly string name;
}

/// <summary>
/// Sends a single request identified only by name, discards the reply and logs the name.
/// </summary>
internal sealed class DeleteItemTask : ServiceRequest
{
    public DeleteItemTask(string name) : base(ResourceLoader.LookupString(61477))
    {
        this.name = name;
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(61504) + this.name;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }
        this.Begin();
        this.SetParameter(ResourceLoader.LookupString(61465), this.name);
        this.GetText(null, null);
        this.LogSummary(string.Concat(ResourceLoader.LookupString(61450), this.name));
    }

    private readonly string name;
}

/// <summary>
/// Four text fields read from the child elements of one XML node; any missing child leaves its
/// field null.
/// </summary>
internal sealed class ItemEntry
{
    public string Name;

    public string Value;

    public string Kind;

    public string Description;

    public static ItemEntry FromXml(System.Xml.XmlNode node)
    {
        System.Xml.XmlElement nameElement = node[ResourceLoader.LookupString(61468)];
        System.Xml.XmlElement valueElement = node[ResourceLoader.LookupString(61214)];
        System.Xml.XmlElement kindElement = node[ResourceLoader.LookupString(61188)];
        System.Xml.XmlElement descriptionElement = node[ResourceLoader.LookupString(61196)];
        return new ItemEntry
        {
            Name = (nameElement != null) ? nameElement.InnerText : null,
            Value = (valueElement != null) ? valueElement.InnerText : null,
            Kind = (kindElement != null) ? kindElement.InnerText : null,
            Description = (descriptionElement != null) ? descriptionElement.InnerText : null
        };
    }

    public override string ToString()
    {
        // Joins the four fields with the same looked-up separator between each pair; null fields
        // concatenate as empty text, so the separators always appear.
        return this.Name + ResourceLoader.LookupString(61192) + this.Value + ResourceLoader.LookupString(61192) + this.Kind + ResourceLoader.LookupString(61192) + this.Description;
    }
}

/// <summary>
/// Same shape as ItemPage but for ItemEntry records, with the continuation value named Cursor.
/// </summary>
internal sealed class EntryPage
{
    public ItemEntry[] Entries
    {
        get
        {
            return this.entries;
        }
        private set
        {
            this.entries = value;
        }
    }

    /// <summary>
    /// When the container element is missing, the result is an empty page with IsLastPage false,
    /// which ends FetchEntriesTask's loop after that request.
    /// </summary>
    public static EntryPage Parse(string xml)
    {
        System.Xml.XmlElement element = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(61430)];
        if (element != null)
        {
            EntryPage page = new EntryPage();
            page.Entries = XmlExtensions.GetChildList<ItemEntry>(element, ResourceLoader.LookupString(61383), node => ItemEntry.FromXml(node));
            page.IsLastPage = XmlExtensions.GetChildBool(element, ResourceLoader.LookupString(61390));
            System.Xml.XmlElement cursorElement = element[ResourceLoader.LookupString(61362)];
            page.Cursor = (cursorElement != null) ? cursorElement.InnerText : null;
            return page;
        }
        return new EntryPage();
    }

    private ItemEntry[] entries = new ItemEntry[0];

    public string Cursor;

    public bool IsLastPage;
}

/// <summary>
/// Follows the same paging loop as FetchItemsTask, using EntryPage and its Cursor as the
/// continuation value.
/// </summary>
internal sealed class FetchEntriesTask : ServiceRequest
{
    public FetchEntriesTask(string source) : base(ResourceLoader.LookupString(59321))
    {
        this.source = source;
    }

    public ItemEntry[] RequestPath
    {
        get
        {
            return this.entries;
        }
        private set
        {
            this.entries = value;
        }
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(59347) + this.source;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }
        this.Begin();
        this.SetParameter(ResourceLoader.LookupString(59287), this.source);
        System.Collections.Generic.List<ItemEntry> list = new System.Collections.Generic.List<ItemEntry>();
        EntryPage page = new EntryPage();
        do
        {
            // The cursor from the prior page is set for the next request, or the parameter is
            // removed when the cursor is null or empty.
            if (!string.IsNullOrEmpty(page.Cursor))
            {
                this.SetParameter(ResourceLoader.LookupString(59264), page.Cursor);
            }
            else
            {
                this.RemoveParameter(ResourceLoader.LookupString(59264));
            }
            page = EntryPage.Parse(this.GetText(new int?(-1), null));
            list.AddRange(page.Entries);
        }
        while (page.IsLastPage && !this.IsStopping);
        // Published only after the loop ends; the public property named RequestPath holds the
        // gathered entries.
        this.RequestPath = list.ToArray();
        this.LogSummary(string.Format(ResourceLoader.LookupString(58988), this.RequestPath.Length, this.source));
    }

    private readonly string source;

    private ItemEntry[] entries = new ItemEntry[0];
}

/// <summary>
/// Sends a key and a value in one request, ignores the reply and logs both.
/// </summary>
internal sealed class UpdateEntryTask : ServiceRequest
{
    public UpdateEntryTask(string key, string value) : base(ResourceLoader.LookupString(61619))
    {
        this.key = key;
        this.value = value;
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(61651) + this.key + ResourceLoader.LookupString(61646) + this.value;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }
        this.Begin();
        this.SetParameter(ResourceLoader.LookupString(61274), this.key);
        this.SetParameter(ResourceLoader.LookupString(61287), this.value);
        this.GetText(null, null);
        this.LogSummary(
            string.Concat(ResourceLoader.LookupString(61260), this.key, ResourceLoader.LookupString(61040), this.value));
    }

    private readonly string key;

    private readonly string value;
}

/// <summary>
/// Four fields from one node's children, each null when missing; ToString uses only Title, Url and
/// Kind and leaves out Detail.
/// </summary>
internal sealed class ItemSummary
{
    public string Title;

    public string Url;

    public string Kind;

    public string Detail;

    public static ItemSummary FromXml(System.Xml.XmlNode node)
    {
        System.Xml.XmlElement titleElement = node[ResourceLoader.LookupString(60983)];
        System.Xml.XmlElement urlElement = node[ResourceLoader.LookupString(60986)];
        System.Xml.XmlElement kindElement = node[ResourceLoader.LookupString(60974)];
        System.Xml.XmlElement detailElement = node[ResourceLoader.LookupString(60969)];
        return new ItemSummary
        {
            Title = (titleElement != null) ? titleElement.InnerText : null,
            Url = (urlElement != null) ? urlElement.InnerText : null,
            Kind = (kindElement != null) ? kindElement.InnerText : null,
            Detail = (detailElement != null) ? detailElement.InnerText : null
        };
    }

    public override string ToString()
    {
        return this.Title + ResourceLoader.LookupString(60953) + this.Url + ResourceLoader.LookupString(60953) + this.Kind;
    }
}

/// <summary>
/// Holds one ItemSummary read from an element nested inside the found container.
/// </summary>
internal sealed class ItemInfoResult
{
    public ItemSummary Summary
    {
        get
        {
            return this.summary;
        }
        private set
        {
            this.summary = value;
        }
    }

    /// <summary>
    /// When the outer element is absent, the default result keeps a new ItemSummary with all fields
    /// null rather than a null Summary.
    /// </summary>
    public static ItemInfoResult Parse(string xml)
    {
        System.Xml.XmlElement element = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(60899)];
        ItemInfoResult result;
        if (element != null)
        {
            // The summary is read from a child of the found element, one level deeper than where
            // the page classes read their lists.
            result = new ItemInfoResult
            {
                Summary = ItemSummary.FromXml(element[ResourceLoader.LookupString(60849)])
            };
        }
        else
        {
            result = new ItemInfoResult();
        }
        return result;
    }

    private ItemSummary summary = new ItemSummary();
}

/// <summary>
/// Id and Kind come from direct child lookups and are null when missing; Label is read through
/// XmlExtensions.GetChildText, which decides how a missing child is handled.
/// </summary>
internal sealed class ContentRef
{
    public string Id;

    public string Kind;

    public string Label;

    public static ContentRef FromXml(System.Xml.XmlNode node)
    {
        System.Xml.XmlElement idElement = node[ResourceLoader.LookupString(71633)];
        System.Xml.XmlElement kindElement = node[ResourceLoader.LookupString(71625)];
        ContentRef content = new ContentRef
        {
            Id = (idElement != null) ? idElement.InnerText : null,
            Kind = (kindElement != null) ? kindElement.InnerText : null
        };
        content.Label = XmlExtensions.GetChildText(node, ResourceLoader.LookupString(71150));
        return content;
    }

    public override string ToString()
    {
        return this.Id + ResourceLoader.LookupString(71104) + this.Kind + ResourceLoader.LookupString(71104) + this.Label;
    }
}

/// <summary>
/// A page of plain strings, each the inner text of one child; HasMore drives the paging loop and
/// Name carries the continuation value.
/// </summary>
internal sealed class TagPage
{
    public string[] Tags
    {
        get
        {
            return this.tags;
        }
        private set
        {
            this.tags = value;
        }
    }

    public static TagPage Parse(string xml)
    {
        System.Xml.XmlElement element = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(71087)];
        if (element != null)
        {
            TagPage page = new TagPage();
            // The list returned by GetChildList is copied into an array with Enumerable.ToArray.
            page.Tags = System.Linq.Enumerable.ToArray<string>(XmlExtensions.GetChildList<string>(element, ResourceLoader.LookupString(71044), node => node.InnerText));
            page.HasMore = XmlExtensions.GetChildBool(element, ResourceLoader.LookupString(71048));
            System.Xml.XmlElement nameElement = element[ResourceLoader.LookupString(70780)];
            page.Name = (nameElement != null) ? nameElement.InnerText : null;
            return page;
        }
        return new TagPage();
    }

    private string[] tags = new string[0];

    public string Name;

    public bool HasMore;
}

/// <summary>
/// Unlike the other fetch tasks, RequestPath here is the input path given to the constructor, and
/// the results go to Tags.
/// </summary>
internal sealed class FetchTagsTask : ServiceRequest
{
    public FetchTagsTask(string path) : base(ResourceLoader.LookupString(70724))
    {
        this.RequestPath = path;
    }

    public string RequestPath
    {
        get
        {
            return this.requestPath;
        }
        private set
        {
            this.requestPath = value;
        }
    }

    public string[] Tags
    {
        get
        {
            return this.tags;
        }
        private set
        {
            this.tags = value;
        }
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(70757) + this.RequestPath;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }
        this.Begin();
        this.SetParameter(ResourceLoader.LookupString(70698), this.RequestPath);
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        TagPage page = new TagPage();
        do
        {
            // The page's Name is sent back as the continuation parameter; a null or empty Name
            // removes the parameter.
            if (!string.IsNullOrEmpty(page.Name))
            {
                this.SetParameter(ResourceLoader.LookupString(70827), page.Name);
            }
            else
            {
                this.RemoveParameter(ResourceLoader.LookupString(70827));
            }
            page = TagPage.Parse(this.GetText(new int?(-1), null));
            list.AddRange(page.Tags);
        }
        while (page.HasMore && !this.IsStopping);
        // Tags are published after paging ends; three pages of 10, 10 and 4 tags give 24, the
        // count that is logged with the path.
        this.Tags = list.ToArray();
        this.LogSummary(string.Format(ResourceLoader.LookupString(70800), this.Tags.Length, this.RequestPath));
    }

    /// <summary>
    /// Starts as empty text, but the constructor always overwrites it with the path argument, which
    /// may be null.
    /// </summary>
    private string requestPath = string.Empty;

    private string[] tags = new string[0];
}

/// <summary>
/// Wraps a ContentRef read from the found element itself; when that element is absent, Content
/// stays null, unlike ItemInfoResult, whose default holds an empty summary.
/// </summary>
internal sealed class ContentResult
{
    public ContentRef Content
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

    public static ContentResult Parse(string xml)
    {
        System.Xml.XmlElement element = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(59985)];
        ContentResult result;
        if (element != null)
        {
            result = new ContentResult
            {
                Content = ContentRef.FromXml(element)
            };
        }
        else
        {
            result = new ContentResult();
        }
        return result;
    }

    private ContentRef content;
}

/// <summary>
/// Sends a key and a value in one request; Value is a public field, so whatever it holds when
/// Execute runs is what is sent and logged.
/// </summary>
internal sealed class CreateTagTask : ServiceRequest
{
    public CreateTagTask(string key, string value) : base(ResourceLoader.LookupString(59481))
    {
        this.key = key;
        this.Value = value;
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(59817) + this.Value + ResourceLoader.LookupString(59788) + this.key;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }
        this.Begin();
        this.SetParameter(ResourceLoader.LookupString(59446), this.key);
        this.SetParameter(ResourceLoader.LookupString(59410), this.Value);
        this.GetText(null, null);
        this.LogSummary(
            string.Concat(ResourceLoader.LookupString(59646), this.Value, ResourceLoader.LookupString(59603), this.key));
    }

    private readonly string key;

    public string Value;
}

/// <summary>
/// A Kind and Id pair read from child elements, each null when missing; ToString joins them with
/// one looked-up separator.
/// </summary>
internal sealed class LinkEntry
{
    public string Kind;

    public string Id;

    public static LinkEntry FromXml(System.Xml.XmlNode node)
    {
        System.Xml.XmlElement kindElement = node[ResourceLoader.LookupString(59548)];
        System.Xml.XmlElement idElement = node[ResourceLoader.LookupString(58378)];
        return new LinkEntry
        {
            Kind = (kindElement != null) ? kindElement.InnerText : null,
            Id = (idElement != null) ? idElement.InnerText : null
        };
    }

    public override string ToString()
    {
        return this.Kind + ResourceLoader.LookupString(58602) + this.Id;
    }
}
