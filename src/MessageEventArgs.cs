/*
 * Event data carrying a single Message string, null until it is set.
 */
using System;

internal sealed class MessageEventArgs : EventArgs {
    public string Message;
}
