/// <summary>
/// Asks for a passphrase: the handler puts it in Reason, or cancels.
/// </summary>
internal delegate void StatusHandler(object sender, ConfirmMessageEventArgs e);
