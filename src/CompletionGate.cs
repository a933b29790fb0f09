/*
 * Provides a completion signal that can be re-armed, with all state guarded by SyncLock.
 * TryComplete marks the gate completed, and OnComplete queues callbacks while it is completed and
 * otherwise runs them at once. Drain clears the completed state, runs the queued callbacks outside
 * the lock and then reopens the gate. WhenAll attaches one shared counting callback to each
 * distinct gate and fires a final action once every gate has called it.
 */
using System.Linq;

internal sealed class CompletionGate
{
    private bool alreadyNotified;
    /// <summary>
    /// True only while Drain runs the queued callbacks, so during that window TryComplete fails and
    /// IsDone stays true.
    /// </summary>
    private bool waitForNotificationBlockingFlag;
    private System.Collections.Generic.List<System.Action> notifyOnceActions;

    public bool IsDone
    {
        get
        {
            lock (SyncLock)
            {
                return alreadyNotified || waitForNotificationBlockingFlag;
            }
        }
    }

    public bool TryComplete(System.Action prepareWhereToPassNotificationAction = null)
    {
        lock (SyncLock)
        {
            if (alreadyNotified || waitForNotificationBlockingFlag)
            {
                return false;
            }

            // Runs while the lock is still held and before the flag is set, so if it throws, the
            // gate stays uncompleted.
            if (prepareWhereToPassNotificationAction != null)
            {
                prepareWhereToPassNotificationAction();
            }

            alreadyNotified = true;
            return true;
        }
    }

    public void OnComplete(System.Action notificationAction)
    {
        lock (SyncLock)
        {
            if (alreadyNotified)
            {
                if (notifyOnceActions == null)
                {
                    notifyOnceActions = new System.Collections.Generic.List<System.Action>();
                }
                notifyOnceActions.Add(notificationAction);
                return;
            }
        }
        //outside lock statement...
        notificationAction();
    }

    public void Drain()
    {
        System.Collections.Generic.List<System.Action> lNotifyOnceActions = null;
        lock (SyncLock)
        {
            if (!alreadyNotified)
            {
                return;
            }
            alreadyNotified = false;
            waitForNotificationBlockingFlag = true;
            // The queue is detached under the lock, so each queued action runs once; later
            // OnComplete calls see alreadyNotified false and run immediately.
            lNotifyOnceActions = notifyOnceActions;
            notifyOnceActions = null;
        }
        try
        {
            if (lNotifyOnceActions == null)
            {
                return;
            }

            lNotifyOnceActions.ForEach(item =>
            {
                try
                {
                    item();
                }
                catch (System.Exception ex)
                {
                    LogWriter.LogWarning("Exception in notification;" + ex);
                }
            });
        }
        finally
        {
            // The flag is reset in finally, so the gate can complete again even if running the
            // callbacks fails.
            lock (SyncLock)
            {
                waitForNotificationBlockingFlag = false;
            }
        }
    }

    public static void WhenAll(
        System.Collections.Generic.IEnumerable<CompletionGate> notifyObjectCollection,
        System.Action notifyActionWhenOneFromCollectionWillBeReached
        )
    {
        var holdingNotificationObject = new PendingCounter();
        // Duplicates are removed so each gate decrements the counter once; for example, four
        // entries naming three gates start Remaining at 3.
        var notifyObjectCollectionAsArray = notifyObjectCollection.Distinct().ToArray();
        holdingNotificationObject.OnAllComplete = notifyActionWhenOneFromCollectionWillBeReached;
        holdingNotificationObject.Remaining = notifyObjectCollectionAsArray.Length;
        if (holdingNotificationObject.Remaining == 0)
        {
            holdingNotificationObject.OnAllComplete();
            return;
        }
        foreach (var item in notifyObjectCollectionAsArray)
        {
            item.OnComplete(
                holdingNotificationObject.Callback ?? (holdingNotificationObject.Callback = holdingNotificationObject.OnEntryComplete)
                );
        }
    }

    internal readonly object SyncLock = new object();

    private sealed class PendingCounter
    {
        public int Remaining;
        public System.Action OnAllComplete;
        public System.Action Callback;

        internal void OnEntryComplete()
        {
            // Interlocked keeps the decrement atomic across threads, so only the call that reaches
            // zero runs OnAllComplete.
            if (System.Threading.Interlocked.Decrement(ref Remaining) != 0)
            {
                return;
            }
            OnAllComplete();
        }
    }
}
