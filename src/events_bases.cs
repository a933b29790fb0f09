/*
 * Plain event-data types. ConnectionEventArgs pairs a PagedFetchCommand with a FetchState,
 * ItemEventArgs holds a BucketEntry, and the string-based arguments default to empty rather than
 * null.
 */
using System;

internal sealed class ConnectionEventArgs : EventArgs {
    public PagedFetchCommand Source;
    public FetchState Target;
    public ConnectionEventArgs(PagedFetchCommand source, FetchState target) { Source = source; Target = target;}
}

internal sealed class ItemEventArgs : EventArgs {
    public BucketEntry Payload;
}

internal abstract class StringEventArgsBase : EventArgs {
    public string Text = string.Empty;
}

internal sealed class DetailedTextEventArgs : StringEventArgsBase {
    public string Description = string.Empty;
}
