/// <summary>
/// Reports Template's path and bucket through the base action's handlers, then completes and posts
/// a status naming both, unless the action is cancelled.
/// </summary>
sealed class SessionReport : BaseAction
{
   protected override string Describe()
   {
      return StringTable.GetString(106135) + Template.Bucket + StringTable.GetString(106183) + Template.Path;
   }

   public override void Render()
   {
      if (IsCancelled)
         return;

      HandleCommonTransferStart();

      HandleAction(StringTable.GetString(98640), Template.Path);
      HandleAction(StringTable.GetString(98629), Template.Bucket);

      // Completion runs before the status text is set, the same order ConnectionReport uses.
      Complete(null, null);
      SetStatus(StringTable.GetString(106224) + Template.Bucket + StringTable.GetString(98633) + Template.Path);
   }
}
