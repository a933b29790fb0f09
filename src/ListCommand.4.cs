using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

internal sealed class ListCommand : ag
{
  private ae listOptions = new ae(string.Empty);
  private ue target = new ue(string.Empty);

  public override string CommandName{
    get{
      return zv.bh(13649);
    }
  }

  protected override void PrintHelp(){
    dg.d(zv.bh(13643) + this.CommandName + zv.bh(13714) + this.y(zv.bh(13710)) + zv.bh(13755) + b_ + zv.bh(12925) + b_ + zv.bh(12982) + b_ + zv.bh(13031) + b_ + zv.bh(12619) + b_ + zv.bh(12719));
  }

  protected override uint MinimumArgs{
    get{
      return 3U;
    }
  }

  protected override uint Execute(string[] args){
    aoe = LogVerbosity.WarningsAndErrors;
    if (args.Length > 3)
      this.target = new ue(args[3]);
    if (args.Length > 4)
      this.listOptions = new ae(args[4]);
    return string.IsNullOrEmpty(this.target.boc) ? this.ListBuckets() : this.ListObjects();
  }

  private uint ListBuckets(){
    Console.WriteLine();
    jn request = new jn();
    if (!qi.c(request)){
      dg.b(zv.bh(12304) + request.bo_ + zv.bh(12349));
      return 31;
    }
    Console.WriteLine(string.Join<string>((string) null, Enumerable.Select<ra, string>((IEnumerable<ra>) request.ae_.bhl, ListCommand.ListSortKeys.LabelSelector ?? (ListCommand.ListSortKeys.LabelSelector = new Func<ra, string>(ListCommand.ListSortKeys.Instance.FormatPrefix)))));
    return 0;
  }

  private uint ListObjects(){
    int wildcardIndex = this.target.dc_.IndexOfAny(new char[2]{'*', '?'});
    ListCommand.ListFilter filter = new ListCommand.ListFilter();
    filter.owner = this;
    filter.prefix = wildcardIndex < 0 ? this.target.dc_ : this.target.dc_.Substring(0, wildcardIndex);
    filter.pattern = new fb(wildcardIndex < 0 ? zv.bh(12391) : this.target.dc_.TrimEnd(new char[1]{zv.bh(12352)[0]}));
    filter.anyMatched = true;
    Console.WriteLine();
    jo listing = new jo(this.target.boc, filter.prefix, zv.bh(12352));
    listing.aw = new EventHandler<fq>(filter.OnListed);
    listing.fk = new EventHandler(filter.OnListTimeout);
    if (!qi.c(listing)){
      dg.b(zv.bh(12447) + listing.bo_ + zv.bh(12455));
      return 31;
    }
    return 0;
  }

  private void PrintEntries(rl[] entries, string prefix){
    if (entries == null || entries.Length == 0)
      return;
    int nameWidth = Enumerable.Max<rl>((IEnumerable<rl>) entries, ListCommand.ListSortKeys.NameWidthSelector ?? (ListCommand.ListSortKeys.NameWidthSelector = new Func<rl, int>(ListCommand.ListSortKeys.Instance.NameLength)));
    int displayWidth = Enumerable.Max<rl>((IEnumerable<rl>) entries, ListCommand.ListSortKeys.DisplayWidthSelector ?? (ListCommand.ListSortKeys.DisplayWidthSelector = new Func<rl, int>(ListCommand.ListSortKeys.Instance.DisplayLength)));
    int sizeWidth = Enumerable.Max<rl>((IEnumerable<rl>) entries, ListCommand.ListSortKeys.SizeWidthSelector ?? (ListCommand.ListSortKeys.SizeWidthSelector = new Func<rl, int>(ListCommand.ListSortKeys.Instance.SizeLength)));
    int humanSizeWidth = Enumerable.Max<rl>((IEnumerable<rl>) entries, ListCommand.ListSortKeys.HumanSizeWidthSelector ?? (ListCommand.ListSortKeys.HumanSizeWidthSelector = new Func<rl, int>(ListCommand.ListSortKeys.Instance.HumanSizeLength)));
    int dateWidth = Enumerable.Max<rl>((IEnumerable<rl>) entries, ListCommand.ListSortKeys.DateWidthSelector ?? (ListCommand.ListSortKeys.DateWidthSelector = new Func<rl, int>(ListCommand.ListSortKeys.Instance.DateLength)));
    int classWidth = Enumerable.Max<rl>((IEnumerable<rl>) entries, ListCommand.ListSortKeys.ClassWidthSelector ?? (ListCommand.ListSortKeys.ClassWidthSelector = new Func<rl, int>(ListCommand.ListSortKeys.Instance.ClassLength)));
    List<rl> list = Enumerable.ToList<rl>((IEnumerable<rl>) entries);
    if (this.listOptions.q)
      list = Enumerable.ToList<rl>(Enumerable.OrderBy<rl, long>((IEnumerable<rl>) list, ListCommand.ListSortKeys.SizeSortKey ?? (ListCommand.ListSortKeys.SizeSortKey = new Func<rl, long>(ListCommand.ListSortKeys.Instance.SizeKey))));
    if (this.listOptions.r)
      list = Enumerable.ToList<rl>(Enumerable.OrderBy<rl, DateTime>((IEnumerable<rl>) list, ListCommand.ListSortKeys.DateSortKey ?? (ListCommand.ListSortKeys.DateSortKey = new Func<rl, DateTime>(ListCommand.ListSortKeys.Instance.DateKey))));
    if (this.listOptions.s)
      list = Enumerable.ToList<rl>(Enumerable.OrderBy<rl, StorageClass>((IEnumerable<rl>) list, ListCommand.ListSortKeys.ClassSortKey ?? (ListCommand.ListSortKeys.ClassSortKey = new Func<rl, StorageClass>(ListCommand.ListSortKeys.Instance.ClassKey))));
    if (this.listOptions.t == 1)
      list.Reverse();
    List<rl> sorted = Enumerable.ToList<rl>(Enumerable.OrderBy<rl, int>((IEnumerable<rl>) list, ListCommand.ListSortKeys.FolderSortKey ?? (ListCommand.ListSortKeys.FolderSortKey = new Func<rl, int>(ListCommand.ListSortKeys.Instance.FolderKey))));
    using (List<rl>.Enumerator enumerator = sorted.GetEnumerator()) {
      while (enumerator.MoveNext()){
        rl current = enumerator.Current;
        ConsoleColor color = current.m ? ConsoleColor.Yellow : ConsoleColor.White;
        if (this.listOptions.o){
          dg.a(color, string.Format("{0}", (object) current.i.PadRight(nameWidth + 2)));
        } else {
          string relativeName = ud.c(current.i, prefix);
          if (string.IsNullOrEmpty(relativeName))
            continue;
          dg.a(color, string.Format("{0}", (object) relativeName.PadRight(displayWidth + 2)));
        }
        if (current.m){
          Console.WriteLine();
        } else {
          if (this.listOptions.k)
            Console.Write(current.f.ToString().PadLeft(sizeWidth + 2));
          if (this.listOptions.l)
            Console.Write(string.Format("{0}", (object) ya.e(current.f).PadLeft(humanSizeWidth + 2)));
          if (this.listOptions.m)
            Console.Write(string.Format("{0}", (object) current.e.ToString(zv.bh(3971)).PadLeft(dateWidth + 2)));
          if (this.listOptions.n)
            Console.Write(string.Format("{0}", (object) po.f[current.h].PadLeft(classWidth + 2)));
          Console.WriteLine();
        }
      }
    }
  }

  [Serializable]
  private sealed class ListSortKeys{
    public static readonly ListCommand.ListSortKeys Instance = new ListCommand.ListSortKeys();
    public static Func<ra, string> LabelSelector;
    public static Func<rl, int> NameWidthSelector;
    public static Func<rl, int> DisplayWidthSelector;
    public static Func<rl, int> SizeWidthSelector;
    public static Func<rl, int> HumanSizeWidthSelector;
    public static Func<rl, int> DateWidthSelector;
    public static Func<rl, int> ClassWidthSelector;
    public static Func<rl, long> SizeSortKey;
    public static Func<rl, DateTime> DateSortKey;
    public static Func<rl, StorageClass> ClassSortKey;
    public static Func<rl, int> FolderSortKey;

    internal string FormatPrefix(ra bucket){
      return bucket.bho + zv.bh(3302);
    }

    internal int NameLength(rl item){
      return item.i.Length;
    }

    internal int DisplayLength(rl item){
      return ud.f(item.i).Length;
    }

    internal int SizeLength(rl item){
      return item.f.ToString().Length;
    }

    internal int HumanSizeLength(rl item){
      return ya.e(item.f).Length;
    }

    internal int DateLength(rl item){
      return item.e.ToString(zv.bh(2828)).Length;
    }

    internal int ClassLength(rl item){
      return po.f[item.h].Length;
    }

    internal long SizeKey(rl item){
      return item.f;
    }

    internal DateTime DateKey(rl item){
      return item.e;
    }

    internal StorageClass ClassKey(rl item){
      return item.h;
    }

    internal int FolderKey(rl item){
      return item.m ? 0 : 1;
    }
  }

  private sealed class ListFilter{
    public ListCommand owner;
    public string prefix;
    public bool anyMatched;
    public fb pattern;
    public Func<rl, bool> matchPredicate;

    public void OnListed(object sender, fq args){
      rl[] array = Enumerable.Where<rl>((IEnumerable<rl>) args.b.k, this.matchPredicate ?? (this.matchPredicate = new Func<rl, bool>(this.MatchesPattern))).ToArray<rl>();
      this.anyMatched &= Enumerable.Any<rl>((IEnumerable<rl>) array);
      this.owner.PrintEntries(array, this.prefix);
    }

    public bool MatchesPattern(rl item){
      return this.pattern.IsMatch(item.i);
    }

    public void OnListTimeout(object sender, EventArgs args){
      if (this.anyMatched)
        return;
      dg.b(zv.bh(3661) + this.owner.target.dc_ + zv.bh(3754));
    }
  }
}
