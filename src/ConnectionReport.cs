/// <summary>
/// Reports the current connection's path, bucket and source bucket through the base action's
/// handlers, then completes and sets a status message naming bucket and path.
/// </summary>
sealed class ConnectionReport : BaseAction
{
   public ConnectionSettings Connection
   {
      get { return CurrentConnection; }
   }

   protected override string Describe()
   {
      return StringTable.GetString(26625) + Connection.Bucket + StringTable.GetString(26692) + Connection.Path;
   }

   public override void Render()
   {
      // A cancelled action does nothing here: no start handling, no reported values, no completion
      // and no status.
      if (IsCancelled)
         return;

      HandleCommonTransferStart();

      HandleAction(StringTable.GetString(106069), Connection.Path);
      HandleAction(StringTable.GetString(106000), Connection.Bucket);
      HandleAction(StringTable.GetString(106121), Connection.SourceBucket);

      Complete(null, null);
      SetStatus(StringTable.GetString(26727) + Connection.Bucket + StringTable.GetString(102697) + Connection.Path);
   }
}
