/// <summary>
/// Filter asked before an item is opened; false refuses the item.
/// </summary>
internal delegate bool ItemConfirmHandler(object sender, ItemEventArgs e);
