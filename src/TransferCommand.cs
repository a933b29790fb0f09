using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using cylelin.lib;

internal sealed class TransferCommand: ConsoleRunner
{
   public override string   Name { get { return ResourceLoader.LookupString(1510); } }

   protected override LogVerbosity GetVerbosity(string[] args)
   {
      // Any arguments past the fifth that turn the filter on lower log output to warnings and
      // errors.
      return new FilterParser(args.Skip(5)).IsEnabled ? LogVerbosity.WarningsAndErrors : base.GetVerbosity(args);
   }

   protected override void PrintUsage()
   {
      ConsoleWriter.WriteMarkup(ResourceLoader.LookupString(1069) + Name + ResourceLoader.LookupString(1277)
                  + FormatUsage(ResourceLoader.LookupString(1239))
                  + ResourceLoader.LookupString(1159) + FilterArgumentParser.Keyword + ResourceLoader.LookupString(929) + StringExtensions.Capitalize(Name) + ResourceLoader.LookupString(373) + Separator
                  + ResourceLoader.LookupString(14507) + StringExtensions.Capitalize(Name) + ResourceLoader.LookupString(14206) + Separator
                  + ResourceLoader.LookupString(14165) + StringExtensions.Capitalize(Name) + ResourceLoader.LookupString(14127) + Separator
                  + ResourceLoader.LookupString(14087) + StringExtensions.Capitalize(Name) + ResourceLoader.LookupString(14247) + Separator
                  + ResourceLoader.LookupString(14237) + Separator
                  + ResourceLoader.LookupString(14061));
   }

   protected override uint RequiredArgumentCount { get { return 5u; } }

   protected override uint Execute(string[] args)
   {
      FilterParser filter = new FilterParser(args.Skip(5));
      BucketEntry  entry  = new BucketEntry(args[3]);
      // Trailing backslashes and quotes are stripped from the target folder.
      string       target = args[4].TrimEnd('\\', '"');
      bool         succeeded;

      EventHandler<EntryEventArgs> collect;

      AutoResetEvent done = new AutoResetEvent(false);

      try
      {
         Progress progress = new Progress
                {
                  AutoRelease = true
                  , Released = delegate (object sender, ReleaseEventArgs e)
                  {
                     done.Set();
                  }
                };

         ConcurrentQueue<JobBase> failedJobs = new ConcurrentQueue<JobBase>();

         collect = delegate (object sender, EntryEventArgs e)
         {
            // Only jobs tracked by this run's progress are collected, so jobs from other transfers
            // raising the same event are skipped.
            if (ReferenceEquals(e.Job.Counter, progress))
            {
               failedJobs.Enqueue(e.Job);
            }
         };

         AppEvents.OwnerChanged += collect;
         // Handlers are removed in the finally block so they do not stay attached after the
         // command returns.
         ValidationCache.ResolverChanged += PromptOption;
         try
         {
            progress.Acquire();

            try
            {
               succeeded = Transfer(entry, target, progress, filter);
            }
            finally
            {
               // Releasing here balances the Acquire above; the progress auto-releases and sets
               // done once every transfer holding it finishes, so WaitOne returns only after all
               // jobs end, even when Transfer throws.
               progress.ReleaseAndNotify();
               done.WaitOne();
            }

            if (!failedJobs.IsEmpty)
            {
               this.PrintList<JobBase>(failedJobs.ToArray(), ResourceLoader.LookupString(13695), delegate (JobBase job)
                           {
                              return ResourceLoader.LookupString(365) + job.BucketName + ResourceLoader.LookupString(250) + job.ObjectKey
                                            + ResourceLoader.LookupString(248) + job.TargetPath + ResourceLoader.LookupString(32491)
                                            + job.ErrorMessage + ResourceLoader.LookupString(32462);
                           });
            }

            // Returns 31 when the listing or head request failed or any job failed, and 0
            // otherwise.
            return (!succeeded || !failedJobs.IsEmpty) ? 31u : 0u;
         }
         finally
         {
            AppEvents.OwnerChanged -= collect;
            ValidationCache.ResolverChanged -= PromptOption;
         }
      }
      finally
      {
         if (done != null)
            done.Dispose();
      }
   }

   private bool Transfer(BucketEntry source, string target, Progress progress, FilterParser filter)
   {
      int wildcard = source.Key.IndexOfAny(new char[] { '*', '?' });

      // A single key is one that is not a directory, has no wildcard and does not look like a
      // folder path; it is transferred relative to its parent.
      bool single = !source.HasNoFolder && wildcard < 0 && !StringUtil.EndsWithLiteral(source.Key);

      BucketEntry baseEntry = single ? new BucketEntry(source.Bucket, StringUtil.GetDirectoryPart(source.Key)) : source;
      long    count     = 0;
      decimal totalSize = 0;

      Action<SessionToken[]> process = delegate (SessionToken[] items)
                  {
                     // When the filter has no conditions, every item is selected.
                     SessionToken[] selected = items.Where(token => !filter.Filter.HasItems || filter.Filter.MatchesTarget(token, null)).ToArray();
                     // Only items with IsFolder false are counted and added to the size total, yet
                     // all selected items are passed to TransferAll.
                     foreach (SessionToken item in selected.Where(token => !token.IsFolder))
                     {
                        count++;
                        totalSize += item.Revision;

                        if (filter.IsEnabled)
                        {
                           // The blank line is printed once, before the first listed item.
                           if (count == 1)
                           {
                              Console.WriteLine();
                           }
                           Console.WriteLine(FormattableString.Invariant(FormattableStringFactory.Create(ResourceLoader.LookupString(310), item.Revision, source.Bucket, item.Key)));
                        }
                     }

                     // With the filter enabled, items are only listed and counted, never
                     // transferred.
                     if (!filter.IsEnabled)
                     {
                        ItemTransfer.TransferAll(baseEntry, selected, target, progress, ProfileStore.ActiveItem, null);
                     }
                  };

      if (single)
      {
         SessionToken item = new SessionToken(source.Key);
         // A head request is made only when filtering or previewing needs the size, date and
         // level; a plain download skips it.
         if (filter.Filter.HasItems || filter.IsEnabled)
         {
            HttpFetchOperation head = new HttpFetchOperation(source.Bucket, item, null);
            if (!WorkerPool.TryExecute(head))
            {
               ConsoleWriter.WriteWarning(ResourceLoader.LookupString(13812) + head.ErrorMessage + ResourceLoader.LookupString(13751));
               // Returning false makes Execute exit with 31.
               return false;
            }
            item.Revision = head.Response.ContentLength;
            item.Expires  = head.Response.LastModified;
            item.Kind     = DictionaryExtensions.ContainsKeyIgnoreCase(head.Response.Headers, ResourceLoader.LookupString(13746)) ? head.Response.ContentEncoding : AccessLevel.Default;
         }
         process(new[] { item });
      }
      else
      {
         string     prefix    = wildcard >= 0 ? source.Key.Substring(0, wildcard) : source.Key;
         // The delimiter is used only when listing a non-directory entry with an empty prefix.
         string     delimiter = (source.HasNoFolder || !String.IsNullOrEmpty(prefix)) ? null : ResourceLoader.LookupString(13742);

         // A wildcard pattern is matched against full keys with its trailing separator trimmed;
         // without a wildcard, a fixed pattern from the resources is used.
         GlobRegex  pattern   = new GlobRegex(wildcard >= 0 ? source.Key.TrimEnd(ResourceLoader.LookupString(13742)[0]) : ResourceLoader.LookupString(13740));

         PagedFetchCommand all_remote_files = new PagedFetchCommand(source.Bucket, prefix, delimiter)
         {
            PageLoaded = delegate (object sender, ConnectionEventArgs e)
                        {
                           process(e.Target.Items.Where(token => pattern.IsMatch(token.Key)).ToArray());
                        }
         };

         if (!WorkerPool.TryExecute(all_remote_files))
         {
            ConsoleWriter.WriteWarning(ResourceLoader.LookupString(13738) + all_remote_files.ErrorMessage + ResourceLoader.LookupString(13751));
            return false;
         }
      }

      if (filter.IsEnabled)
      {
         // The count and total size are formatted with invariant culture, and the singular word is
         // chosen when the count is 1.
         Console.WriteLine(FormattableString.Invariant(FormattableStringFactory.Create(ResourceLoader.LookupString(12681), count, count == 1 ? ResourceLoader.LookupString(12334) : ResourceLoader.LookupString(12337), totalSize)));
      }
      else if (count == 0)
      {
         // The warning appears when no item was counted, even if items that were not counted were
         // sent to TransferAll.
         ConsoleWriter.WriteWarning(ResourceLoader.LookupString(12318));
      }

      return true;
   }
}
