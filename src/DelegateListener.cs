/// <summary>
/// Counts references and raises an event on release. RefCounted changes its count with Interlocked
/// operations and numbers each instance from a shared static counter. When AutoRelease is set,
/// ReleaseAndNotify decrements a positive count under SyncRoot and raises Released once the count
/// reaches zero, passing a ReleaseEventArgs that carries the instance. AutoReleaseRefCounted turns
/// AutoRelease on at construction.
/// </summary>
public class ReleaseEventArgs : System.EventArgs
{
    private RefCounted __requestListener;
    public RefCounted Resource
    {
        get { return __requestListener; }
        private set { __requestListener = value; }
    }

    public ReleaseEventArgs(RefCounted requestListener)
    {
        Resource = requestListener;
    }
}

public class RefCounted
{
    public System.EventHandler<ReleaseEventArgs> Released;

    private static int delegateCounter = 0;

    private int delegateId;
    public int Id
    {
        get { return delegateId; }
        private set { delegateId = value; }
    }

    public long RefCount;
    public void Acquire()
    {
        System.Threading.Interlocked.Increment(ref RefCount);
    }
    public void Add(long addition)
    {
        System.Threading.Interlocked.Add(ref RefCount, addition);
    }
    public void Release()
    {
        System.Threading.Interlocked.Decrement(ref RefCount);
    }
    public long CurrentCount()
    {
        return System.Threading.Interlocked.Read(ref RefCount);
    }
    public bool IsZero
    {
        get { return System.Threading.Interlocked.Read(ref RefCount) == 0; }
    }
    public bool HasReferences
    {
        get { return System.Threading.Interlocked.Read(ref RefCount) > 0; }

    }
    public bool IsNegative
    {
        get { return System.Threading.Interlocked.Read(ref RefCount) < 0; }

    }

    public bool AutoRelease;
    public bool IsReserved;

    public object SyncRoot = new object();
    public object Gate = new object();

    public RefCounted()
    {
        // Ids start at 1 and stay distinct even when instances are created on several threads.
        Id = System.Threading.Interlocked.Increment(ref delegateCounter);
    }

    public void ReleaseAndNotify()
    {
        if (!AutoRelease)
        {
            return;
        }

        // The lock makes the check and the decrement one step, so when two calls race on a count
        // of 1, only one of them reaches zero.
        lock (SyncRoot)
        {
            // A count already at or below zero is left alone, so extra calls cannot push it
            // negative or fire the event again.
            if (!HasReferences)
            {
                return;
            }

            Release();
            if (HasReferences)
            {
                return;
            }
        }
        // The event is raised after leaving the lock, and the handler is copied first so the null
        // check and the call use the same delegate.
        var handler = Released;
        if (handler == null)
        {
            return;
        }
        handler(this, new ReleaseEventArgs(this));
    }
}

public class AutoReleaseRefCounted : RefCounted
{
    public AutoReleaseRefCounted()
    {
        AutoRelease = true;
    }
}
