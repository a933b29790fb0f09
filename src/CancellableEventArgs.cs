/*
 * Base event data adding an IsCancelled flag, false until something sets it.
 */
using System;

internal class CancellableEventArgs : EventArgs {
    public bool IsCancelled;
}
