internal sealed partial class WorkerPool
{
    public ChangeDelegate ItemStarted;

    public ChangeDelegate ItemCompleted;

    public System.EventHandler Idle;

    private readonly System.Collections.Generic.Queue<JobBase> queue;

    private bool cancelled;

    private bool stopping;

    private bool paused;

    private readonly System.Collections.Generic.Dictionary<int, JobBase> inFlight;

    private int pendingCount;

    private readonly System.Collections.Generic.List<System.Threading.Thread> threads;

    private int maxThreads;

    public bool IsStopping
    {
        get
        {
            lock (this.queue)
            {
                return this.stopping || this.paused;
            }
        }
    }

    public long QueuedCount
    {
        get
        {
            lock (this.queue)
            {
                return this.queue.Count;
            }
        }
    }

    public long InFlightCount
    {
        get
        {
            lock (this.inFlight)
            {
                return this.inFlight.Count;
            }
        }
    }

    public int MaxThreads
    {
        get
        {
            return this.maxThreads;
        }
        set
        {
            this.maxThreads = value;
            this.StartWorkers();
        }
    }

    public WorkerPool(int a = 1)
    {
        this.queue = new System.Collections.Generic.Queue<JobBase>();
        this.inFlight = new System.Collections.Generic.Dictionary<int, JobBase>();
        this.threads = new System.Collections.Generic.List<System.Threading.Thread>();
        this.maxThreads = a;
    }

    /// <summary>
    /// Tops the pool up to maxThreads and never stops threads itself; surplus threads leave on
    /// their own in WorkerLoop. Threads are background so they do not keep the process alive.
    /// </summary>
    private void StartWorkers()
    {
        lock (this.threads)
        {
            if (this.threads.Count >= this.maxThreads)
            {
                return;
            }
            int num = this.maxThreads - this.threads.Count;
            for (int i = 0; i < num; i++)
            {
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.WorkerLoop))
                {
                    IsBackground = true
                };
                thread.Start();
                this.threads.Add(thread);
            }
        }
    }

    /// <summary>
    /// Worker body: sleeps 1 ms per pass, pulls one job at a time under the queue lock, records it
    /// in inFlight while it runs, and raises Idle after a job when nothing is queued or running.
    /// </summary>
    private void WorkerLoop()
    {
        System.DateTime lastActivity = System.DateTime.Now;
        while (true)
        {
            System.Threading.Thread.Sleep(1);
            lock (this.threads)
            {
                System.TimeSpan idleTime = System.DateTime.Now - lastActivity;
                // A worker retires only after more than a minute without running a job, and then
                // only when the pool is over its thread limit, is stopping or paused, or has an
                // empty queue. Lowering MaxThreads therefore shrinks the pool lazily, never at
                // once.
                if (idleTime.TotalMinutes > 1 && (this.threads.Count > this.maxThreads || this.IsStopping || this.QueuedCount == 0L))
                {
                    this.threads.Remove(System.Threading.Thread.CurrentThread);
                    break;
                }
            }
            JobBase item = null;
            lock (this.queue)
            {
                // While stopping or paused, queued jobs stay in the queue; the worker keeps
                // polling and may retire through the idle check above.
                if (this.stopping || this.paused || this.queue.Count <= 0)
                {
                    continue;
                }
                item = this.queue.Dequeue();
                if (item == null)
                {
                    continue;
                }
                // The inFlight lock is taken inside the queue lock, so a job is never absent from
                // both collections between dequeue and registration. Dispatch takes the two locks
                // in the same order.
                lock (this.inFlight)
                {
                    this.inFlight[item.JobId] = item;
                }
            }
            try
            {
                WorkerPool.ExecuteGuarded(item, delegate
                {
                    ChangeDelegate started = this.ItemStarted;
                    if (started == null)
                    {
                        return;
                    }
                    started(this, new EntryEventArgs(item));
                });
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Rethrown explicitly so a thread abort is not swallowed and logged like an
                // ordinary job failure.
                throw;
            }
            catch (System.Exception eXception)
            {
                LogWriter.LogWarning(string.Format(ResourceLoader.LookupString(70104), eXception, item.JobId));
            }
            finally
            {
                // Runs even when the job throws, so InFlightCount cannot stay high and block the
                // Idle event.
                lock (this.inFlight)
                {
                    this.inFlight.Remove(item.JobId);
                }
            }
            // The Idle check is made after each job completes; with several workers it can fire
            // more than once when the last jobs finish together.
            if (this.QueuedCount == 0L && this.InFlightCount == 0L)
            {
                System.EventHandler eventHandler = this.Idle;
                if (eventHandler != null)
                {
                    eventHandler(this, System.EventArgs.Empty);
                }
            }
            // Reset only after a job has run, so a worker that keeps finding no work reaches the
            // one-minute limit and can exit.
            lastActivity = System.DateTime.Now;
        }
    }

    public static bool TryExecute(JobBase a)
    {
        if (!a.Guard.TryEnter(delegate
        {
            a.ClearStop();
        }))
        {
            return false;
        }
        return WorkerPool.ExecuteGuarded(a, null);
    }

    /// <summary>
    /// Runs the optional callback, then the job; the two cleanup calls in the finally block run in
    /// this order even if the job or the callback throws, and the second runs even if the first
    /// throws.
    /// </summary>
    private static bool ExecuteGuarded(JobBase a, System.Action b = null)
    {
        bool flag;
        try
        {
            if (b != null)
            {
                b();
            }
            flag = WorkerPool.RunWithRetries(a);
        }
        finally
        {
            try
            {
                a.End();
            }
            finally
            {
                a.Guard.Exit();
            }
        }
        return flag;
    }

    /// <summary>
    /// Splits text such as "Prefix: message" into a prefix stored in ErrorCode and a message stored in ErrorMessage,
    /// but only when the prefix is a known scheme. A colon at index 0 or no colon leaves both
    /// fields untouched. Given "Prefix:  rest", ErrorMessage becomes "rest", because TrimStart with an empty
    /// array trims whitespace.
    /// </summary>
    private static void ExtractErrorCode(JobBase a)
    {
        int num;
        if (string.IsNullOrEmpty(a.ErrorMessage))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num == 0)
        {
            return;
        }
        int num1 = a.ErrorMessage.IndexOf(':');
        if (num1 <= 0)
        {
            return;
        }
        string str = a.ErrorMessage.Substring(0, num1).Trim();
        if (!WorkerPool.IsKnownScheme(str))
        {
            return;
        }
        a.ErrorCode = str;
        a.ErrorMessage = a.ErrorMessage.Substring(num1 + 1).TrimStart(new char[0]);
    }

    private static void HandleWebException(JobBase a, System.Net.WebException b)
    {
        a.ReadError(b);
        if (ResourceLoader.LookupString(69588) == a.ErrorCode)
        {
            a.ErrorMessage = a.ErrorMessage.Replace(ResourceLoader.LookupString(69549), ResourceLoader.LookupString(69513));
        }
        // Under this condition gf is cleared and the method returns without logging, so a matching
        // error is only handled this way once.
        if (ResourceLoader.LookupString(69188) == a.ErrorCode && a.ge && a.gf)
        {
            a.gf = false;
            return;
        }
        if (WorkerPool.IsExcludedHost(a.ErrorCode) && a.RetryCount == a.MaxRetries)
        {
            LogWriter.LogWarning(string.Format(ResourceLoader.LookupString(69193), a.Description, a.JobId));
            a.MarkFailed(a.ErrorCode);
            return;
        }
        LogWriter.LogVerbose(string.Format(ResourceLoader.LookupString(69193), a.Description, a.JobId));
    }

    /// <summary>
    /// Matches against a fixed set of strings, switching on length first and for some lengths on
    /// one character, so most inputs are rejected after a single comparison. Null returns false.
    /// </summary>
    public static bool IsKnownScheme(string a)
    {
        int num;
        if (a != null)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num == 0)
        {
            int length = a.Length;
            switch (length)
            {
                case 8:
                {
                    if (ResourceLoader.LookupString(68163) == a)
                    {
                        return true;
                    }
                    break;
                }
                case 9:
                {
                    char chr = a[0];
                    if (chr == 'F')
                    {
                        if (ResourceLoader.LookupString(69257) == a)
                        {
                            return true;
                        }
                        break;
                    }
                    else if (chr == 'N')
                    {
                        if (ResourceLoader.LookupString(68962) == a)
                        {
                            return true;
                        }
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
                case 11:
                {
                    if (ResourceLoader.LookupString(68191) == a)
                    {
                        return true;
                    }
                    break;
                }
                case 12:
                {
                    char chr = a[0];
                    if (chr == 'A')
                    {
                        if (ResourceLoader.LookupString(68440) == a)
                        {
                            return true;
                        }
                        break;
                    }
                    else if (chr != 'N')
                    {
                        break;
                    }
                    else
                    {
                        if (ResourceLoader.LookupString(68429) == a)
                        {
                            return true;
                        }
                        break;
                    }
                }
                case 13:
                {
                    if (ResourceLoader.LookupString(68205) == a)
                    {
                        return true;
                    }
                    break;
                }
                case 14:
                {
                    if (ResourceLoader.LookupString(66765) == a)
                    {
                        return true;
                    }
                    break;
                }
                case 17:
                {
                    if (ResourceLoader.LookupString(68145) == a)
                    {
                        return true;
                    }
                    break;
                }
                case 18:
                {
                    // Every 18-character name is told apart by its eighth character; an entry
                    // added at this length needs its own case here.
                    switch (a[7])
                    {
                        case 'A':
                        {
                            if (ResourceLoader.LookupString(68539) == a)
                            {
                                return true;
                            }
                            break;
                        }
                        case 'B':
                        {
                            if (ResourceLoader.LookupString(68485) == a)
                            {
                                return true;
                            }
                            break;
                        }
                        case 'O':
                        {
                            if (ResourceLoader.LookupString(68502) == a)
                            {
                                return true;
                            }
                            break;
                        }
                    }
                    break;
                }
                case 19:
                {
                    if (ResourceLoader.LookupString(68143) == a)
                    {
                        return true;
                    }
                    break;
                }
                case 20:
                {
                    if (ResourceLoader.LookupString(68208) == a)
                    {
                        return true;
                    }
                    break;
                }
                case 21:
                {
                    if (ResourceLoader.LookupString(68545) == a)
                    {
                        return true;
                    }
                    break;
                }
                case 29:
                {
                    if (ResourceLoader.LookupString(68123) == a)
                    {
                        return true;
                    }
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true for any value not on the listed set, null included.
    /// </summary>
    public static bool IsExcludedHost(string a)
    {
        if (ResourceLoader.LookupString(66702) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66428) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66403) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66409) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66394) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66383) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66353) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66348) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66308) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66555) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66524) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66495) == a)
        {
            return false;
        }
        if (ResourceLoader.LookupString(66456) == a)
        {
            return false;
        }
        return ResourceLoader.LookupString(66149) != a;
    }

    /// <summary>
    /// Takes a job through the running, stopping and cancelled states. The job's own guard must
    /// accept it first, or it is ignored. pendingCount is raised under the queue lock and lowered
    /// in the finally block, so it counts calls that are still in progress.
    /// </summary>
    public void Dispatch(JobBase a)
    {
        bool isCancelled;
        bool isStopping;
        lock (this.queue)
        {
            if (!a.Guard.TryEnter(delegate
            {
                a.ClearStop();
                a.Stage = 0;
                a.Pool = this;
            }))
            {
                return;
            }
            // The flags are copied under the lock so every later branch in this call uses one
            // consistent pool state.
            isCancelled = this.cancelled;
            isStopping = this.stopping;
            this.pendingCount++;
            if (!isCancelled && !isStopping)
            {
                this.queue.Enqueue(a);
            }
            else if (!isCancelled)
            {
                lock (this.inFlight)
                {
                    this.inFlight[a.JobId] = a;
                }
            }
        }
        try
        {
            // A cancelled job is released without ItemCompleted being raised.
            if (isCancelled)
            {
                a.CancelQueued();
                this.Release(a);
                return;
            }
            if (isStopping)
            {
                try
                {
                    a.StopQueued();
                    ChangeDelegate completed = this.ItemCompleted;
                    if (completed == null)
                    {
                        return;
                    }
                    completed(this, new EntryEventArgs(a));
                    return;
                }
                finally
                {
                    this.Release(a);
                }
            }
            // On the normal path ItemCompleted fires at once, when the job has only been enqueued,
            // not when a worker has run it.
            ChangeDelegate handler = this.ItemCompleted;
            if (handler != null)
            {
                handler(this, new EntryEventArgs(a));
            }
        }
        finally
        {
            lock (this.queue)
            {
                this.pendingCount--;
            }
            // Workers are started only when the job was actually queued.
            if (!isCancelled && !isStopping)
            {
                this.StartWorkers();
            }
        }
    }

    public void EnqueueAll(JobBase[] a, bool b = true)
    {
        EnumerableExtensions.ForEach<JobBase>(a, delegate(JobBase item)
        {
            this.Submit(item, b);
        });
    }

    public void EnqueueWithHandler(JobBase a, System.EventHandler b)
    {
        a.Completed = b;
        this.Dispatch(a);
    }

    /// <summary>
    /// When b is false the job is not run: it is marked with Stage = 2 and reported as completed
    /// straight away.
    /// </summary>
    public void Submit(JobBase a, bool b)
    {
        int num;
        if (b)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num == 0)
        {
            this.Dispatch(a);
            return;
        }
        a.Pool = this;
        a.Stage = 2;
        if (this.ItemCompleted == null)
        {
            return;
        }
        this.ItemCompleted(this, new EntryEventArgs(a));
    }

    /// <summary>
    /// Cleanup must never throw to the caller; failures are logged, and the job always leaves
    /// inFlight.
    /// </summary>
    private void Release(JobBase a)
    {
        try
        {
            WorkerPool.ExecuteGuarded(a, null);
        }
        catch (System.Exception eXception)
        {
            LogWriter.LogWarning(string.Format(ResourceLoader.LookupString(66097), eXception, a.JobId));
        }
        finally
        {
            lock (this.inFlight)
            {
                this.inFlight.Remove(a.JobId);
            }
        }
    }
}

internal abstract class XmlRecord
{
    protected abstract string ElementName
    {
        get;
    }

    protected abstract string AttributeName
    {
        get;
    }

    public long Amount;

    public System.DateTime Moment;

    /// <summary>
    /// One instance of each record type, used only to compare element names in TryCreate. A new
    /// record type must be added here or it will never be parsed.
    /// </summary>
    private static readonly XmlRecord[] prototypes = new XmlRecord[] { new TextRecord(), new NumberRecord(), new HeaderRecord(), new FooterRecord(), new FlagRecord() };

    private static readonly string dateElementName = ResourceLoader.LookupString(81155);

    /// <summary>
    /// An Amount below zero means no count was set, so the date is shown instead.
    /// </summary>
    public string Timestamp
    {
        get
        {
            if (this.Amount < 0)
            {
                return string.Concat(ResourceLoader.LookupString(70128), this.Moment.ToShortDateString());
            }
            return string.Format(ResourceLoader.LookupString(70099), this.Amount);
        }
    }

    /// <summary>
    /// -1 and DateTime.MinValue mean "not set"; Render leaves out whichever value was never set.
    /// </summary>
    protected XmlRecord()
    {
        this.Amount = -1;
        this.Moment = System.DateTime.MinValue;
    }

    public string Render()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(string.Concat(ResourceLoader.LookupString(70052), this.ElementName, ResourceLoader.LookupString(69722)));
        if (this.Amount > -1)
        {
            stringBuilder.AppendFormat(ResourceLoader.LookupString(69664), this.AttributeName, this.Amount);
        }
        int num1;
        if (this.Moment > System.DateTime.MinValue)
        {
            num1 = 0;
        }
        else
        {
            num1 = 1;
        }
        if (num1 == 0)
        {
            stringBuilder.AppendFormat(ResourceLoader.LookupString(69664), XmlRecord.dateElementName, this.Moment.ToString(ResourceLoader.LookupString(69784)));
        }
        stringBuilder.Append(this.FormatBody());
        stringBuilder.Append(string.Concat(ResourceLoader.LookupString(81194), this.ElementName, ResourceLoader.LookupString(69722)));
        return stringBuilder.ToString();
    }

    protected abstract string FormatBody();

    protected abstract void ReadExtra(System.Xml.XmlNode a);

    /// <summary>
    /// Picks the first prototype whose element name equals the node name, then builds a fresh
    /// instance of that type so the shared prototype is never changed. Returns false with b null
    /// when nothing matches.
    /// </summary>
    public static bool TryCreate(System.Xml.XmlNode a, out XmlRecord b)
    {
        int num;
        b = null;
        XmlRecord[] qvArr = XmlRecord.prototypes;
        for (int i = 0; i < qvArr.Length; i++)
        {
            XmlRecord qvVar = qvArr[i];
            if (qvVar.ElementName == a.Name)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }
            if (num == 0)
            {
                b = (XmlRecord)System.Activator.CreateInstance(qvVar.GetType());
                b.ReadFrom(a);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both values are optional. Parse exceptions on a malformed count or date are not caught here
    /// and reach the caller. The date is read with the invariant culture, so parsing does not
    /// depend on the machine's settings.
    /// </summary>
    private void ReadFrom(System.Xml.XmlNode a)
    {
        int num;
        if (a[this.AttributeName] != null)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num == 0)
        {
            this.Amount = long.Parse(a[this.AttributeName].InnerText);
        }
        int num1;
        if (a[XmlRecord.dateElementName] != null)
        {
            num1 = 0;
        }
        else
        {
            num1 = 1;
        }
        if (num1 == 0)
        {
            this.Moment = System.DateTime.Parse(a[XmlRecord.dateElementName].InnerText, System.Globalization.CultureInfo.InvariantCulture);
        }
        this.ReadExtra(a);
    }

    public abstract string ToDisplayString();
}

internal abstract class CodedRecord : XmlRecord
{
    public AccessLevel Code = AccessLevel.Standard;

    protected override string FormatBody()
    {
        // The mode text is XML-escaped before it is written into the element body.
        return string.Format(ResourceLoader.LookupString(69794), ResourceLoader.LookupString(69499), System.Security.SecurityElement.Escape(ModeConverter.ToText(this.Code)));
    }

    protected override void ReadExtra(System.Xml.XmlNode a)
    {
        // Unlike the count and date, this child element is required: a node without it makes this
        // line throw.
        this.Code = ModeConverter.Current[a[ResourceLoader.LookupString(69484)].InnerText];
    }

    public override string ToDisplayString()
    {
        return string.Format(ResourceLoader.LookupString(69457), ModeConverter.Current[this.Code], base.Timestamp);
    }
}

internal sealed class TextRecord : CodedRecord
{
    protected override string ElementName
    {
        get
        {
            return ResourceLoader.LookupString(69445);
        }
    }

    protected override string AttributeName
    {
        get
        {
            return ResourceLoader.LookupString(69384);
        }
    }

    public TextRecord()
    {
    }
}

internal sealed class NumberRecord : CodedRecord
{
    protected override string ElementName
    {
        get
        {
            return ResourceLoader.LookupString(69597);
        }
    }

    protected override string AttributeName
    {
        get
        {
            return ResourceLoader.LookupString(69228);
        }
    }

    public NumberRecord()
    {
    }
}
