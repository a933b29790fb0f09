/// <summary>
/// Cancellable event data with a Reason string, null unless the raiser sets it.
/// </summary>
internal sealed class ConfirmMessageEventArgs : CancellableEventArgs {
    public string Reason;
}
