using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class SearchCommand: ConsoleRunner
{
   public override string   Name { get { return ResourceLoader.LookupString(3408); } }

   protected override void PrintUsage()
   {
      ConsoleWriter.WriteMarkup(ResourceLoader.LookupString(3419) + Name + ResourceLoader.LookupString(3523) + FormatUsage(ResourceLoader.LookupString(3516))
         + ResourceLoader.LookupString(3094) + StringExtensions.Capitalize(Name) + ResourceLoader.LookupString(2947) + Separator
         + ResourceLoader.LookupString(2683) + StringExtensions.Capitalize(Name) + ResourceLoader.LookupString(2655) + Separator
         + ResourceLoader.LookupString(2610) + StringExtensions.Capitalize(Name) + ResourceLoader.LookupString(2560) + Separator
         + ResourceLoader.LookupString(2808) + StringExtensions.Capitalize(Name) + ResourceLoader.LookupString(2753) + Separator
         + ResourceLoader.LookupString(2747));
   }

   protected override uint RequiredArgumentCount { get { return 4u; } }

   /// <summary>
   /// Returns 31 when any job was reported through OwnerChanged and 0 otherwise; the call blocks
   /// until the done event is set.
   /// </summary>
   protected override uint Execute(string[] args)
   {
      BucketEntry    entry      = new BucketEntry(args[3]);
      List<JobBase>  failedJobs = new List<JobBase>();

      // Every job raised through OwnerChanged lands in the list, with no check of which run it
      // belongs to.
      AppEvents.OwnerChanged += delegate (object sender, EntryEventArgs e) { failedJobs.Add(e.Job); };

      AutoResetEvent        done    = new AutoResetEvent(false);
      // The done event is set only when the counter is released, so Execute waits until every sync
      // started with this counter has let go of it.
      AutoReleaseRefCounted counter = new AutoReleaseRefCounted { Released = delegate (object sender, ReleaseEventArgs e) { done.Set(); } };

      if (entry.HasNoFolder)
      {
         if (!ItemSyncHelper.TryDeleteBucket(entry, Confirm, counter))
         {
            // Nothing was opened, so no release would ever arrive; setting the event here keeps
            // WaitOne from blocking forever.
            done.Set();
         }
      }
      else
      {
         StartMatching(entry, done, counter);
      }

      done.WaitOne();

      if (failedJobs.Count > 0)
      {
         this.PrintList<JobBase>(failedJobs.ToArray(), ResourceLoader.LookupString(2703), delegate (JobBase job)
         {
            return ResourceLoader.LookupString(1863) + job.BucketName + ResourceLoader.LookupString(1970) + job.ObjectKey
                   + ResourceLoader.LookupString(1937) + job.ErrorMessage + ResourceLoader.LookupString(1617);
         });
      }

      return (failedJobs.Count > 0) ? 31u : 0u;
   }

   private static void StartMatching(BucketEntry entry, AutoResetEvent done, AutoReleaseRefCounted counter)
   {
      // Text before the first '*' or '?' becomes the listing prefix, so a path with no wildcard
      // syncs the single key directly.
      int wildcard = entry.Key.IndexOfAny(new char[] { '*', '?' });

      if (wildcard < 0)
      {
         ItemSyncHelper.DeleteObjects(entry.Bucket, new SessionToken[] { new SessionToken(entry.Key) }, counter, false, false);
         return;
      }

      string    prefix    = entry.Key.Substring(0, wildcard);
      // An empty prefix lists with a delimiter; a non-empty prefix lists without one.
      string    delimiter = String.IsNullOrEmpty(prefix) ? ResourceLoader.LookupString(2317) : null;
      GlobRegex pattern   = new GlobRegex(entry.Key.TrimEnd(ResourceLoader.LookupString(2317)[0]));
      bool      found     = false;

      PagedFetchCommand all_remote_files = new PagedFetchCommand(entry.Bucket, prefix, delimiter)
      {
         PageLoaded = delegate (object sender, ConnectionEventArgs e)
         {
            SessionToken[] matches = e.Target.Items.Where(token => pattern.IsMatch(token.Key)).ToArray();

            // Found is kept across pages, so the warning comes only when no page matched.
            found |= matches.Any();
            ItemSyncHelper.DeleteObjects(entry.Bucket, matches, counter, false, false);
         },
         Completed = delegate (object sender, EventArgs e)
         {
            // When found is true, done depends on the counter being released by the started
            // syncs.
            if (!found)
            {
               ConsoleWriter.WriteWarning(ResourceLoader.LookupString(1784) + entry.Key + ResourceLoader.LookupString(1519));
               done.Set();
            }
         }
      };

      if (!WorkerPool.TryExecute(all_remote_files))
      {
         ConsoleWriter.WriteWarning(ResourceLoader.LookupString(2539) + all_remote_files.ErrorMessage + ResourceLoader.LookupString(2486));
         done.Set();
      }
   }

   private static bool Confirm(object sender, ItemEventArgs e)
   {
      // The pause before the prompt runs on every confirmation.
      Thread.Sleep(1000);
      string name = ProfileStore.ActiveItem.Rules.Contains(e.Payload) ? String.Format(ResourceLoader.LookupString(2233), e.Payload) : String.Format(ResourceLoader.LookupString(2067), e.Payload);

      ConsoleWriter.WriteWarning(ResourceLoader.LookupString(1888) + name + ResourceLoader.LookupString(1887));
      Console.Write(ResourceLoader.LookupString(2202));

      // Surrounding quotes are trimmed and the answer lowercased before comparing, and a closed
      // input stream counts as an empty answer.
      return ResourceLoader.LookupString(1883) == (Console.ReadLine() ?? String.Empty).Trim('\'').ToLower();
   }
}
