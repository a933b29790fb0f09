using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

/// <summary>
/// Passes reads and writes through to the wrapped stream, holding them back to at most m bytes a
/// second; m of 0 or less means no limit. A wait ends early once the cancel check answers true.
/// Disposing closes the wrapped stream.
/// </summary>
internal sealed class ThrottledStream : Stream
{
    public long MaxBytesPerSecond;

    private readonly Stream inner;
    private readonly Func<bool> isCancelled;
    private readonly Stopwatch clock = Stopwatch.StartNew();
    private long counted;

    public ThrottledStream(Stream a, long b, Func<bool> c)
    {
        this.inner = a;
        this.MaxBytesPerSecond = b;
        this.isCancelled = c;
    }

    private void Throttle(int count)
    {
        if (this.MaxBytesPerSecond <= 0L)
        {
            this.counted = 0L;
            this.clock.Restart();
            return;
        }
        this.counted += count;
        // Sleeps until the bytes counted since the clock started fit the limit, in steps of at most
        // 100 ms so a cancel is seen soon.
        while (this.isCancelled == null || !this.isCancelled())
        {
            long due = this.counted * 1000L / this.MaxBytesPerSecond - this.clock.ElapsedMilliseconds;
            if (due <= 0L)
                break;
            Thread.Sleep((int)Math.Min(due, 100L));
        }
        // A new count each second, so an idle spell earns no burst later.
        if (this.clock.ElapsedMilliseconds >= 1000L)
        {
            this.counted = 0L;
            this.clock.Restart();
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int read = this.inner.Read(buffer, offset, count);
        this.Throttle(read);
        return read;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        this.Throttle(count);
        this.inner.Write(buffer, offset, count);
    }

    public override void Flush()
    {
        this.inner.Flush();
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        return this.inner.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.inner.SetLength(value);
    }

    public override bool CanRead => this.inner.CanRead;

    public override bool CanSeek => this.inner.CanSeek;

    public override bool CanWrite => this.inner.CanWrite;

    public override long Length => this.inner.Length;

    public override long Position
    {
        get { return this.inner.Position; }
        set { this.inner.Position = value; }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing)
                this.inner.Dispose();
        }
        finally
        {
            base.Dispose(disposing);
        }
    }
}
