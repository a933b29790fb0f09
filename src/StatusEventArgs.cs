/*
 * Carries a title, message and optional callback for a status event.
 */
using System;

internal sealed class StatusEventArgs : EventArgs
{
    public string Title = string.Empty;

    public string Message = string.Empty;

    public Action Callback;
}
