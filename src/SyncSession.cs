using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// The state that the parts of one multipart upload share: the upload id (Title), the parts
/// recorded so far by number, the jobs still attached, and the callbacks held back until the last
/// of them is detached. A job that is no part has a session of its own with no parts.
/// </summary>
internal sealed class SyncSession
{
    public string Title;
    public bool IsEnabled;
    public bool IsLocked;
    public bool IsPinned;
    public int Priority;
    public int Revision;

    private readonly long partCount;
    private readonly long size;
    private readonly List<JobBase> items;
    private readonly List<Action> deferred = new List<Action>();
    private readonly SortedDictionary<long, ItemRecord2> entries = new SortedDictionary<long, ItemRecord2>();
    private object owner;
    private bool visible;
    private bool started;
    private bool busy;

    public SyncSession() : this(new LocalCopyTask[0], 0L)
    {
    }

    public SyncSession(LocalCopyTask[] parts, long size)
    {
        this.items = new List<JobBase>(parts);
        this.partCount = parts.Length;
        this.size = size;
    }

    public bool HasTitle
    {
        get
        {
            return !string.IsNullOrEmpty(this.Title);
        }
    }

    /// <summary>
    /// Set by Start: the upload is given up, and no part completes it any more.
    /// </summary>
    public bool IsStarted
    {
        get
        {
            return this.started;
        }
    }

    /// <summary>
    /// The parts are being queued (between Reset and Stop).
    /// </summary>
    public bool IsBusy
    {
        get
        {
            return this.busy;
        }
    }

    public bool HasActiveItems
    {
        get
        {
            lock (this.items)
                return this.items.Count > 0;
        }
    }

    /// <summary>
    /// Every part from 1 to the part count is recorded, and their lengths add up to the size.
    /// </summary>
    public bool IsComplete
    {
        get
        {
            lock (this.entries)
            {
                if (this.partCount == 0L)
                    return false;
                long total = 0L;
                for (long number = 1L; number <= this.partCount; number++)
                {
                    ItemRecord2 entry;
                    if (!this.entries.TryGetValue(number, out entry))
                        return false;
                    total += entry.Size;
                }
                return total == this.size;
            }
        }
    }

    public void SetOwner(object a)
    {
        this.owner = a;
    }

    public void SetVisibility(bool a)
    {
        this.visible = a;
    }

    /// <summary>
    /// A part sent again under the same number replaces the one recorded before.
    /// </summary>
    public void AddEntry(ItemRecord2 a)
    {
        lock (this.entries)
            this.entries[a.Id] = a;
    }

    public bool ContainsEntry(long number, long length)
    {
        lock (this.entries)
        {
            ItemRecord2 entry;
            return this.entries.TryGetValue(number, out entry) && entry.Size == length;
        }
    }

    /// <summary>
    /// The body that completes the upload: each recorded part up to the part count, by number in
    /// ascending order, with its number and etag.
    /// </summary>
    public string Describe()
    {
        XmlDocument document = new XmlDocument();
        XmlElement root = document.CreateElement("CompleteMultipartUpload");
        document.AppendChild(root);
        lock (this.entries)
        {
            foreach (ItemRecord2 entry in this.entries.Values.Where(x => x.Id <= this.partCount))
            {
                XmlElement part = document.CreateElement(ResourceLoader.LookupString(77093));
                part.AppendChild(document.CreateElement(ResourceLoader.LookupString(77102))).InnerText = entry.Id.ToString();
                part.AppendChild(document.CreateElement(ResourceLoader.LookupString(77222))).InnerText = entry.Label;
                root.AppendChild(part);
            }
        }
        return document.OuterXml;
    }

    /// <summary>
    /// The upload id in the reply that starts an upload.
    /// </summary>
    public static string ReadNodeText(string a)
    {
        return XmlLoader.Parse(a).DocumentElement[ResourceLoader.LookupString(67942)].InnerText;
    }

    public void Start()
    {
        this.started = true;
    }

    public void Reset()
    {
        this.busy = true;
    }

    public void Refresh(JobBase a, bool b)
    {
        StateBindings.FirstState.Submit(a, b);
    }

    public void Stop()
    {
        this.busy = false;
        this.Schedule(null);
    }

    public void Detach(JobBase a)
    {
        lock (this.items)
            this.items.Remove(a);
    }

    /// <summary>
    /// Runs the held-back callbacks once no job is attached and no part is being queued.
    /// </summary>
    public void Schedule(JobBase a)
    {
        Action[] ready;
        lock (this.items)
        {
            if (this.busy || this.items.Count > 0)
                return;
            ready = this.deferred.ToArray();
            this.deferred.Clear();
        }
        foreach (Action callback in ready)
            callback();
    }

    /// <summary>
    /// Runs the callback now when no other job shares the session; otherwise holds it back until
    /// the last one is detached.
    /// </summary>
    public void Defer(JobBase a, Action b)
    {
        lock (this.items)
        {
            if (this.busy || this.items.Any(x => x != a))
            {
                this.deferred.Add(b);
                return;
            }
        }
        b();
    }
}
