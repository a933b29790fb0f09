/*
 * Lets any part of the program broadcast state, owner and message notifications through three
 * public delegate fields. Each Raise method wraps its argument in an event-args object and invokes
 * the matching delegate. When no handler is attached, the null-conditional call does nothing.
 */
using System;

// ReSharper disable once CheckNamespace
internal static class AppEvents
{
    public static EventHandler<StateChangedEventArgs> StateChanged;

    public static EventHandler<EntryEventArgs> OwnerChanged;

    public static EventHandler<MessageEventArgs> MessageRaised;

    /// <summary>
    /// Handlers always receive a fresh object as sender, never null, so the sender carries no
    /// identity to compare.
    /// </summary>
    public static void RaiseStateChanged(bool enabled = true) => StateChanged?.Invoke(new object(), new StateChangedEventArgs(enabled));

    public static void RaiseOwnerChanged(JobBase job) => OwnerChanged?.Invoke(new object(), new EntryEventArgs(job));

    public static void RaiseEmptyMessage() => RaiseMessage(string.Empty);

    public static void RaiseMessage(string message) => MessageRaised?.Invoke(new object(), new MessageEventArgs { Message = message });

    public class StateChangedEventArgs : EventArgs
    {
        public bool Enabled;

        public StateChangedEventArgs(bool enabled)
        {
            Enabled = enabled;
        }
    }

    public class MessageEventArgs : EventArgs
    {
        public string Message = string.Empty;
    }
}
