/// <summary>
/// Event data carrying the selected AccountBase plus the inherited IsCancelled flag.
/// </summary>
internal sealed class AccountSelectedEventArgs : CancellableEventArgs {
    public AccountBase Account;
}
