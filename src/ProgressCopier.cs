/*
 * Base for jobs that copy bytes between streams or hash local files while publishing progress.
 * CopyStream and ComputeHash both reset the shared counters and switch on a lazily built
 * one-second timer, whose ticks turn BytesDone into AverageRate. Both reset the counters and stop
 * the timer again in finally blocks. A ThrottledStream on either side of a copy has its rate cap
 * refreshed from settings every two seconds. The remaining members rename the object key when the
 * cache already holds it, and turn cache-file entries for the current object into headers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

// ReSharper disable once CheckNamespace
internal abstract class ProgressCopier : JobBase
{
    /// <summary>
    /// Backing store for Counter. IsPrepared casts it to ValidationCache, so any non-null value
    /// assigned must be one or the cast throws.
    /// </summary>
    private RefCounted validationCache;
    private System.Timers.Timer progressTimer;
    private volatile bool isCopying;

    /// <summary>
    /// Per-thread reusable 1 MiB hash buffer. ComputeHash takes it out and nulls the slot while
    /// hashing, so a nested call on the same thread allocates its own, and puts it back in finally.
    /// </summary>
    [ThreadStatic]
    private static byte[] hashBuffer;

    /// <summary>
    /// Serializes hashing across all instances unless the CheckSignature setting is on.
    /// </summary>
    private static readonly object HashLock = new object();

    /// <summary>
    /// Divisor for the next UpdateRate tick; it starts at 1 so the first tick never divides by
    /// zero.
    /// </summary>
    protected long SampleCount = 1L;

    protected ProgressCopier()
    {
    }

    public override RefCounted Counter
    {
        get { return validationCache; }
        set { validationCache = value; }
    }

    /// <summary>
    /// Rate cap pushed into throttled streams: the BufferSize setting times 1024 when SkipIntro is
    /// on, otherwise 0. Example: a setting of 512 gives 524288.
    /// </summary>
    protected int BufferSize => AppSettings.Instance.SkipIntro.Value ? AppSettings.Instance.BufferSize.IntValue * 1024 : 0;

    protected System.Timers.Timer ProgressTimer
    {
        get
        {
            if (progressTimer == null)
            {
                // Created on first use only, so an instance that never copies or hashes never
                // builds a timer.
                progressTimer = new System.Timers.Timer(1000);
                progressTimer.Elapsed += OnTimerElapsed;
            }

            return progressTimer;
        }
    }

    protected void UpdateRate()
    {
        // Running average since the last reset: total bytes over the tick count, with the
        // post-increment readying the next divisor. Example: 3,000,000 bytes on the third tick
        // gives 1,000,000.
        AverageRate = BytesDone / SampleCount++;
    }

    protected void ResetCounters()
    {
        SampleCount = 1L;
        BytesDone = 0L;
        AverageRate = 0L;
    }

    protected void CopyStream(Stream source, Stream destination, bool keepCounters)
    {
        // keepCounters only decides whether this call starts from zero. The finally block resets
        // the counters either way once the copy ends.
        if (!keepCounters)
            ResetCounters();

        if (IsStopping)
            return;

        ProgressTimer.Enabled = true;

        byte[] buffer = new byte[32768];
        // Whichever side is a ThrottledStream, with the source preferred, has its limit kept in
        // step with the setting.
        ThrottledStream stream = source as ThrottledStream;

        if (stream == null)
            stream = destination as ThrottledStream;

        ThrottledStream throttled = stream;

        var stopwatch = Stopwatch.StartNew();
        var nextThrottleCheck = 0L;

        try
        {
            isCopying = true;

            while (!IsStopping)
            {
                // Reads the setting at most once per 2000 ms, and writes MaxBytesPerSecond only
                // when the value differs.
                if (throttled != null && stopwatch.ElapsedMilliseconds >= nextThrottleCheck)
                {
                    long limit = BufferSize;

                    if (throttled.MaxBytesPerSecond != limit)
                        throttled.MaxBytesPerSecond = limit;

                    nextThrottleCheck = stopwatch.ElapsedMilliseconds + 2000L;
                }

                int size;

                // A negative TotalBytes means no length limit. Otherwise the copy stops at exactly TotalBytes
                // bytes and never reads past it.
                if (TotalBytes >= 0L)
                {
                    var remaining = TotalBytes - BytesDone;

                    if (remaining <= 0L)
                        return;

                    // Example: TotalBytes 100000 and BytesDone 98304 leave 1696, so the last read
                    // asks for 1696 bytes instead of 32768.
                    size = (int) Math.Min(32768L, Math.Max(0L, remaining));
                }
                else
                {
                    size = 32768;
                }

                var read = source.Read(buffer, 0, size);

                // If a stop is requested during the blocking Read, that chunk is dropped instead
                // of written.
                if (IsStopping)
                    return;

                // A zero read means the source has ended. With a non-negative TotalBytes, this can
                // end the copy short of it.
                if (read == 0)
                    break;

                destination.Write(buffer, 0, read);

                BytesDone += read;
            }
        }
        finally
        {
            isCopying = false;
            ResetCounters();
            ProgressTimer.Enabled = false;
        }
    }

    protected HashValue CreateFileHash(int kind, FileStream file, long length)
    {
        // The algorithm is created here but disposed by the using block in ComputeHash.
        var hashAlgorithm = HashValue.CreateAlgorithm(kind);

        if (AppSettings.Instance.CheckSignature.Value)
            return new HashValue(kind, ComputeHash(hashAlgorithm, file, length));

        lock (HashLock)
            return new HashValue(kind, ComputeHash(hashAlgorithm, file, length));
    }

    private byte[] ComputeHash(HashAlgorithm algorithm, FileStream file, long length)
    {
        byte[] buffer;
        var bufferSize = 1048576;

        ResetCounters();
        ProgressTimer.Enabled = true;

        buffer = hashBuffer;
        hashBuffer = null;

        try
        {
            if (buffer == null)
                buffer = new byte[bufferSize];

            // Empty reads before length is reached are retried 101 times, with sleeps growing by
            // 10 ms each (10, 20 … 1010 ms), before an exception is thrown.
            var retries = 0;

            using (algorithm)
            {
                while (!IsStopping && BytesDone < length)
                {
                    // Reads never go past length, so a file longer than length is hashed only up
                    // to it.
                    var read = file.Read(buffer, 0, (int) Math.Min(bufferSize, length - BytesDone));

                    if (read < 1)
                    {
                        if (retries++ <= 100)
                        {
                            Thread.Sleep(retries * 10);
                            continue;
                        }

                        throw new Exception(ResourceLoader.LookupString(47196));
                    }

                    BytesDone += read;

                    // Every chunk except the one that reaches length goes through TransformBlock.
                    // That last chunk is the final block, and it also ends the loop.
                    if (BytesDone < length)
                    {
                        algorithm.TransformBlock(buffer, 0, read, buffer, 0);

                        continue;
                    }

                    algorithm.TransformFinalBlock(buffer, 0, read);
                }

                if (IsStopping)
                    throw new OperationCanceledException();

                // With zero length the loop never runs, so an empty final block is supplied here
                // to finish the hash of no data.
                if (length == 0L || BytesDone == 0L)
                    algorithm.TransformFinalBlock(new byte[0], 0, 0);

                return (byte[]) algorithm.Hash.Clone();
            }
        }
        finally
        {
            hashBuffer = buffer;

            ResetCounters();
            ProgressTimer.Enabled = false;
        }
    }

    protected string AppendSuffixToName(string name)
    {
        // With no dot in the file-name part, the looked-up string and generated name are appended.
        // Otherwise they go before the last dot, and the extension is rejoined after a second
        // looked-up string that takes the dot's place. Example: dir/report.txt becomes dir/report
        // + string + name + second string + txt.
        if (!LongPathFile.GetFileName(name).Contains('.'))
            return name + ResourceLoader.LookupString(46974) + AppContext.Current.GenerateName();

        // The dot test looked only at the file-name part, so the last dot of the whole name falls
        // inside it.
        var index = name.LastIndexOf('.');

        return name.Substring(0, index) + ResourceLoader.LookupString(46974) + AppContext.Current.GenerateName() + ResourceLoader.LookupString(46968) + name.Substring(index + 1);
    }

    protected virtual bool IsPrepared
    {
        // This getter has a side effect: when TryResolve reports the object exists, ObjectKey is
        // renamed, so a later read may append another suffix.
        get
        {
            if (Counter != null)
            {
                bool exists;

                // A failed resolve means not prepared. With no Counter set, the job is always
                // prepared.
                if (!((ValidationCache) Counter).TryResolve(Account, BucketName, ObjectKey, LocalPath, out exists))
                    return false;

                if (exists)
                    ObjectKey = AppendSuffixToName(ObjectKey);
            }

            return true;
        }
    }

    public override void StopTimer()
    {
        try
        {
            base.StopTimer();
        }
        finally
        {
            // Runs even if the base stop throws. It reads the field, not the property, so stopping
            // never creates a timer.
            if (progressTimer != null)
                progressTimer.Enabled = false;
        }
    }

    private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e) => UpdateRate();

    /// <summary>
    /// Each access runs a fresh CacheFile query, so every use of the three typed views below
    /// queries again.
    /// </summary>
    protected CacheItem[] AllEntries => CacheFile.Query(3, BucketName, ObjectKey).ToArray();

    protected NullValue[] PrimaryEntries => AllEntries.OfType<NullValue>().ToArray();

    protected LiteralValue[] SecondaryEntries => AllEntries.OfType<LiteralValue>().ToArray();

    protected BinaryValue[] TertiaryEntries => AllEntries.OfType<BinaryValue>().ToArray();

    protected virtual void ValidateEntries()
    {
        // Each kind that is present produces its report; for the second and third kinds, only the
        // first entry is used.
        if (PrimaryEntries.Any())
            ReportNoPrimary();

        if (SecondaryEntries.Any())
            ReportSecondary(SecondaryEntries.First());

        if (TertiaryEntries.Any())
            ReportTertiary(TertiaryEntries.First());
    }

    protected virtual void ReportNoPrimary()
    {
        // Each Report method first removes the six headers that WriteHeader lists, then sets its
        // own.
        WriteHeader();

        SetHeader(ResourceLoader.LookupString(46934), ResourceLoader.LookupString(46910));
    }

    protected virtual void ReportSecondary(LiteralValue value)
    {
        WriteHeader();

        SetHeader(ResourceLoader.LookupString(47097), ResourceLoader.LookupString(47066));

        // The Text header is added only when Number is nonzero.
        if (value.Number != 0)
            SetHeader(ResourceLoader.LookupString(47042), value.Text);

        // Flag is written as lower-case text.
        SetHeader(ResourceLoader.LookupString(46996), value.Flag.ToString().ToLower());
    }

    protected virtual void ReportTertiary(BinaryValue value)
    {
        WriteHeader();

        SetHeader(ResourceLoader.LookupString(46678), ResourceLoader.LookupString(46621));
        SetHeader(ResourceLoader.LookupString(46825), value.Base64);
        SetHeader(ResourceLoader.LookupString(46783), value.Checksum);
    }

    protected void WriteHeader()
    {
        RemoveHeader(ResourceLoader.LookupString(46721));
        RemoveHeader(ResourceLoader.LookupString(46363));
        RemoveHeader(ResourceLoader.LookupString(46414));
        RemoveHeader(ResourceLoader.LookupString(46305));
        RemoveHeader(ResourceLoader.LookupString(46159));
        RemoveHeader(ResourceLoader.LookupString(46097));
    }
}
