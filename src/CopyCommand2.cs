using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class CopyCommand2 : ag
{
  public override string CommandName{
    get{
      return zv.bh(3232);
    }
  }

  protected override void PrintHelp(){
    dg.d(zv.bh(3301) + this.CommandName + zv.bh(2655) + this.y(zv.bh(2700)) + zv.bh(241) + xy.l(this.CommandName) + zv.bh(7710) + b_ + zv.bh(4442) + xy.l(this.CommandName) + zv.bh(4461) + b_ + zv.bh(4565) + xy.l(this.CommandName) + zv.bh(4116) + b_ + zv.bh(4162) + xy.l(this.CommandName) + zv.bh(4253) + b_ + zv.bh(4284));
  }

  protected override uint MinimumArgs{
    get{
      return 5U;
    }
  }

  protected override uint Execute(string[] args){
    ue source = new ue(args[3]);
    string text = args[4].TrimEnd(new char[2]{'\\', '"'});
    lc.a += new lc.afs(ag.v);
    AutoResetEvent autoResetEvent = new AutoResetEvent(false);
    List<qc> entries = new List<qc>();
    CopyCommand2.CopyEventSink sink = new CopyCommand2.CopyEventSink();
    sink.Entries = entries;
    sink.Finished = autoResetEvent;
    ig.aye += new EventHandler<qd>(sink.OnEntryAdded);
    hz options = new hz();
    options.o = true;
    options.k = new EventHandler<qf>(sink.OnCompleted);
    if (source.e)
      pl.b(source, null, text, options);
    else
      this.StartCopy(source, text, options, autoResetEvent);
    autoResetEvent.WaitOne();
    if (entries.Count > 0)
      this.u<qc>(entries.ToArray(), zv.bh(28467), CopyCommand2.EntryFormatter.FormatDelegate ?? (CopyCommand2.EntryFormatter.FormatDelegate = new ag.abw<qc>(CopyCommand2.EntryFormatter.Instance.FormatEntry)));
    return entries.Count <= 0 ? 0U : 31U;
  }

  private void StartCopy(ue source, string destination, hz options, AutoResetEvent done){
    CopyCommand2.CopyJob job = new CopyCommand2.CopyJob();
    job.request = source;
    job.destination = destination;
    job.doneEvent = done;
    int length = job.request.bod.IndexOfAny(new char[2]{'*', '?'});
    job.pattern = new fb(length < 0 ? zv.bh(28193) : job.request.bod.TrimEnd(new char[1]{zv.bh(28160)[0]}));
    job.copyOptions = options;
    if (length < 0 && !ud.d(job.request.bod)){
      pl.d(job.request.boc, new rl(job.request.bod), ug.a(job.destination, ud.f(job.request.bod)), job.copyOptions, null, new DateTime?(), null);
    }else{
      string prefix = length < 0 ? job.request.bod : job.request.bod.Substring(0, length);
      string delimiter = string.IsNullOrEmpty(prefix) ? zv.bh(28160) : null;
      job.copyStarted = true;
      jo listing = new jo(job.request.boc, prefix, delimiter);
      listing.aw = new EventHandler<fq>(job.OnFileCopied);
      listing.fk = new EventHandler(job.OnTimeout);
      if (qi.c(listing))
        return;
      dg.b(zv.bh(28286) + listing.bo_ + zv.bh(32271));
    }
  }

  [Serializable]
  private sealed class EntryFormatter{
    public static readonly CopyCommand2.EntryFormatter Instance = new CopyCommand2.EntryFormatter();
    public static ag.abw<qc> FormatDelegate;

    internal string FormatEntry(qc entry){
      return zv.bh(14829) + entry.bh_ + zv.bh(14375) + entry.bi_ + zv.bh(14373) + entry.bk_ + zv.bh(14381) + entry.bo_ + zv.bh(13864);
    }
  }

  private sealed class CopyEventSink{
    public List<qc> Entries;
    public AutoResetEvent Finished;

    public void OnEntryAdded(object sender, qd args){
      this.Entries.Add(args.a);
    }

    public void OnCompleted(object sender, qf args){
      this.Finished.Set();
    }
  }

  private sealed class CopyJob{
    public Func<rl, bool> matchPredicate;
    public ue request;
    public string destination;
    public hz copyOptions;
    public bool copyStarted;
    public fb pattern;
    public AutoResetEvent doneEvent;

    public void OnFileCopied(object sender, fq args){
      rl[] array = Enumerable.Where<rl>((IEnumerable<rl>) args.b.k, this.matchPredicate ?? (this.matchPredicate = new Func<rl, bool>(this.MatchesFilter))).ToArray<rl>();
      this.copyStarted &= Enumerable.Any<rl>((IEnumerable<rl>) array);
      pl.c(this.request, array, this.destination, this.copyOptions, null);
    }

    public bool MatchesFilter(rl item){
      return this.pattern.IsMatch(item.i);
    }

    public void OnTimeout(object sender, EventArgs args){
      if (this.copyStarted)
        return;
      dg.b(zv.bh(13976) + this.request.dc_ + zv.bh(7698));
      this.doneEvent.Set();
    }
  }
}
