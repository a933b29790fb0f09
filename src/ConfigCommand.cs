using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class ConfigCommand : aj
{
  public override string CommandName{
    get{
      return zv.bh(1101);
    }
  }

  protected override void PrintHelp(){
    dg.d(zv.bh(1172) + this.CommandName + zv.bh(5940) + this.y(zv.bh(5946)) + zv.bh(6000) + b_ + zv.bh(4974) + b_ + zv.bh(5051) + b_ + zv.bh(5104) + b_ + zv.bh(4658) + b_ + zv.bh(4759));
  }

  private ts ParseSettings(string[] args){
    string settingsArg = ConfigCommand.FindSettingsArg(args);
    return settingsArg == null ? new ts(){bnc = false} : ts.c(settingsArg);
  }

  private static string FindSettingsArg(string[] args){
    return Enumerable.FirstOrDefault<string>(Enumerable.Where<string>(Enumerable.Skip<string>((IEnumerable<string>) args, 5), ConfigCommand.ArgFilter.ArgFilterCache ?? (ConfigCommand.ArgFilter.ArgFilterCache = new Func<string, bool>(ConfigCommand.ArgFilter.Instance.IsNotConfigArg))));
  }

  private static bool IsConfigArg(string arg){
    return arg.Contains(zv.bh(4780));
  }

  private tk[] LoadItems(string[] args, out uint errorCode){
    tk[] tkArray;
    errorCode = 0U;
    string path = ConfigCommand.GetOption(args, zv.bh(4819));
    if (path == null)
      return new tk[0];
    if (string.IsNullOrWhiteSpace(path)){
      fy.l(zv.bh(28048));
      errorCode = 87U;
      return new tk[0];
    }
    if (!File.Exists(path)){
      fy.l(zv.bh(26135) + path);
      errorCode = 87U;
      return new tk[0];
    }
    try{
      tkArray = tk.c(File.ReadAllText(path));
    }catch (Exception ex){
      fy.l(zv.bh(26164) + ex.Message);
      errorCode = 87U;
      tkArray = new tk[0];
    }
    return tkArray;
  }

  private static string GetOption(string[] args, string name){
    ConfigCommand.PrefixMatcher matcher = new ConfigCommand.PrefixMatcher();
    matcher.argPrefix = name + zv.bh(26253);
    return Enumerable.FirstOrDefault<string>(Enumerable.Select<string, string>(Enumerable.Where<string>(Enumerable.Skip<string>((IEnumerable<string>) args, 5), new Func<string, bool>(matcher.HasPrefix)), new Func<string, string>(matcher.StripPrefix)));
  }

  protected override uint MinimumArgs{
    get{
      return 5U;
    }
  }

  protected override uint Execute(string[] args){
    if (args[4].IndexOfAny(new char[2]{'*', '?'}) > -1){
      fy.l(zv.bh(26312));
      return 87U;
    }
    tn entry = new tn();
    entry.bmn = args[3].TrimEnd(new char[2]{'\\', '"'});
    entry.bmo = args[4].TrimEnd(new char[2]{'\\', '"'});
    tn config = entry;
    config.e = this.ParseSettings(args);
    uint errorCode;
    config.f = this.LoadItems(args, out errorCode);
    if (errorCode > 0U)
      return errorCode;
    return this.a(config, false);
  }

  [Serializable]
  private sealed class ArgFilter{
    public static readonly ConfigCommand.ArgFilter Instance = new ConfigCommand.ArgFilter();
    public static Func<string, bool> ArgFilterCache;

    internal bool IsNotConfigArg(string arg){
      return !ConfigCommand.IsConfigArg(arg);
    }
  }

  private sealed class PrefixMatcher{
    public string argPrefix;

    public bool HasPrefix(string arg){
      return arg.StartsWith(this.argPrefix, StringComparison.OrdinalIgnoreCase);
    }

    public string StripPrefix(string arg){
      return arg.Substring(this.argPrefix.Length);
    }
  }
}
