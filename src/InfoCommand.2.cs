internal sealed class InfoCommand : aj
{
  public override string CommandName{
    get{
      return zv.bh(1142);
    }
  }

  protected override void PrintHelp(){
    dg.d(zv.bh(1247) + this.y(zv.bh(785)) + zv.bh(820) + b_ + zv.bh(30) + b_ + zv.bh(53) + b_ + zv.bh(82));
  }

  protected override uint MinimumArgs{
    get{
      return 4U;
    }
  }

  protected override uint Execute(string[] args){
    tn config;
    if (!ah.b(args[3], out config))
      return 87U;
    if (args.Length > 4)
      config = InfoCommand.WithSettings(config, ts.c(args[4]));
    fy.k(zv.bh(73) + config.d());
    return this.a(config, true);
  }

  private static tn WithSettings(tn source, ts settings){
    tn copy = new tn();
    copy.bml = source.bml;
    copy.bmm = source.bmm;
    copy.bmn = source.bmn;
    copy.bmo = source.bmo;
    copy.f = source.f;
    copy.e = settings;
    return copy;
  }
}
