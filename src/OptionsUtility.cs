using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ThemeSetting : TextSettingBase
{
    public override string Name => ResourceLoader.LookupString(19885);

    protected override string Label => ResourceLoader.LookupString(19571);

    protected override string CommandName => ResourceLoader.LookupString(19597);

    protected override string Description => ResourceLoader.LookupString(19254);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.Encrypted.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.Encrypted.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class LanguageSetting : TextSettingBase
{
    public override string Name => ResourceLoader.LookupString(19162);

    protected override string Label => ResourceLoader.LookupString(28625);

    protected override string CommandName => ResourceLoader.LookupString(28555);

    protected override string Description => ResourceLoader.LookupString(28086);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.LegacyMode.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.LegacyMode.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class LogLevelSetting : ProbeCommandsBase
{
    public override string Name => ResourceLoader.LookupString(19288);

    protected override string Label => ResourceLoader.LookupString(19452);

    protected override string CommandName => ResourceLoader.LookupString(19403);

    protected override string Description => ResourceLoader.LookupString(19372);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.CheckForUpdates.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.CheckForUpdates.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class SortOrderSetting : ProbeCommandsBase
{
    public override string Name => ResourceLoader.LookupString(19376);

    protected override string Label => ResourceLoader.LookupString(18968);

    protected override string CommandName => ResourceLoader.LookupString(19157);

    protected override string Description => ResourceLoader.LookupString(19139);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.SendTelemetry.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.SendTelemetry.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class ColumnOptionSetting : ProbeCommandsBase
{
    private KindLookup kinds;

    public override string Name => ResourceLoader.LookupString(19013);

    protected override string Label => ResourceLoader.LookupString(19022);

    protected override string CommandName => ResourceLoader.LookupString(18961);

    protected override string Description
    {
        get
        {
            return ResourceLoader.LookupString(18559) + string.Join(ResourceLoader.LookupString(18481), ValueOptions);
        }
    }

    private IEnumerable<string> ValueOptions
    {
        get
        {
            int maxWidth = this.kinds.Values.Max(v => v.Length);
            return from v in this.kinds.Values
                   select string.Format(ResourceLoader.LookupString(18790), v.ToLower().PadRight(maxWidth), ModeLookup.Instance[this.kinds[v]].ToLower());
        }
    }

    public override string ReadValue(AppSettings cfg)
    {
        return this.kinds[cfg.ViewMode];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.ViewMode = this.kinds[newValue];
    }

    public ColumnOptionSetting()
    {
        KindLookup lookup = new KindLookup();
        lookup.throwOnMissing = true;
        this.kinds = lookup;
    }
}

internal sealed class PortSetting : ListCommandsBase
{
    public override string Name => ResourceLoader.LookupString(18762);

    protected override string Label => ResourceLoader.LookupString(18738);

    protected override string CommandName => ResourceLoader.LookupString(18464);

    protected override string Description => ResourceLoader.LookupString(18673);

    public override string ReadValue(AppSettings cfg)
    {
        return cfg.WorkerMin.ToString();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.WorkerMin = int.Parse(newValue);
    }
}

internal sealed class TimeoutSetting : ListCommandsBase
{
    public override string Name => ResourceLoader.LookupString(18490);

    protected override string Label => ResourceLoader.LookupString(32124);

    protected override string CommandName => ResourceLoader.LookupString(32193);

    protected override string Description => ResourceLoader.LookupString(32153);

    public override string ReadValue(AppSettings cfg)
    {
        return cfg.WorkerMax.ToString();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.WorkerMax = int.Parse(newValue);
    }
}

internal sealed class RetryCountSetting : ListCommandsBase
{
    public override string Name => ResourceLoader.LookupString(31812);

    protected override string Label => ResourceLoader.LookupString(28813);

    protected override string CommandName => ResourceLoader.LookupString(28453);

    protected override string Description => ResourceLoader.LookupString(28458);

    public override string ReadValue(AppSettings cfg)
    {
        return cfg.IoThreads.ToString();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.IoThreads = int.Parse(newValue);
    }
}

internal sealed class FontNameSetting : SyncCommandsBase
{
    public override string Name => ResourceLoader.LookupString(18608);

    protected override string Label => ResourceLoader.LookupString(18607);

    protected override string CommandName => ResourceLoader.LookupString(18296);

    protected override string Description => ResourceLoader.LookupString(18273);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.UseCompression.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.UseCompression.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class CacheSizeSetting : SyncCommandsBase
{
    public override string Name => ResourceLoader.LookupString(18194);

    protected override string Label => ResourceLoader.LookupString(18423);

    protected override string CommandName => ResourceLoader.LookupString(18062);

    protected override string Description => ResourceLoader.LookupString(18057);

    public override string ReadValue(AppSettings cfg)
    {
        return (cfg.MaxCacheBytes.LongValue / 1024L / 1024L).ToString();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.MaxCacheBytes.LongValue = long.Parse(newValue) * 1024L * 1024L;
    }
}

internal sealed class ProxySetting : SyncCommandsBase
{
    public override string Name => ResourceLoader.LookupString(17729);

    protected override string Label => ResourceLoader.LookupString(17722);

    protected override string CommandName => ResourceLoader.LookupString(17909);

    protected override string Description => ResourceLoader.LookupString(17914);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.AllowRoaming.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.AllowRoaming.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class BufferSizeSetting : SyncCommandsBase
{
    public override string Name => ResourceLoader.LookupString(17837);

    protected override string Label => ResourceLoader.LookupString(17804);

    protected override string CommandName => ResourceLoader.LookupString(17503);

    protected override string Description => ResourceLoader.LookupString(17478);

    public override string ReadValue(AppSettings cfg)
    {
        return (cfg.MaxLogBytes.LongValue / 1024L / 1024L).ToString();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.MaxLogBytes.LongValue = long.Parse(newValue) * 1024L * 1024L;
    }
}

internal sealed class ColumnLabelSetting : SyncCommandsBase
{
    private ResultLookup2 results;

    public override string Name => ResourceLoader.LookupString(17438);

    protected override string Label => ResourceLoader.LookupString(17655);

    protected override string CommandName => ResourceLoader.LookupString(17588);

    protected override string Description => ResourceLoader.LookupString(17569) + string.Join(ResourceLoader.LookupString(17051), ValueOptions);

    private IEnumerable<string> ValueOptions
    {
        get
        {
            int maxWidth = this.results.Values.Max(v => v.Length);
            return from v in this.results.Values
                   select string.Format(ResourceLoader.LookupString(17182), v.ToLower().PadRight(maxWidth), LevelLookup.Instance[this.results[v]].ToLower());
        }
    }

    public override string ReadValue(AppSettings cfg)
    {
        return this.results[cfg.RecentItemCount].ToLower();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.RecentItemCount = this.results[newValue];
    }

    public ColumnLabelSetting()
    {
        ResultLookup2 lookup = new ResultLookup2();
        lookup.throwOnMissing = true;
        this.results = lookup;
    }
}

internal sealed class IconSetting : PolicyCommandsBase
{
    public override string Name => ResourceLoader.LookupString(17383);

    protected override string Label => ResourceLoader.LookupString(17365);

    protected override string CommandName => ResourceLoader.LookupString(16990);

    protected override string Description => ResourceLoader.LookupString(16967);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.ShowHints.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.ShowHints.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class ShortcutSetting : PolicyCommandsBase
{
    public override string Name => ResourceLoader.LookupString(17028);

    protected override string Label => ResourceLoader.LookupString(16766);

    protected override string CommandName => ResourceLoader.LookupString(16729);

    protected override string Description => ResourceLoader.LookupString(16718);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.ShowToolbar.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.ShowToolbar.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class FlagAlphaSetting : PageCommandsBase
{
    public override string Name => ResourceLoader.LookupString(16456);

    protected override string Label => ResourceLoader.LookupString(16416);

    protected override string CommandName => ResourceLoader.LookupString(32544);

    protected override string Description => ResourceLoader.LookupString(32553);

    protected override string ReadValue(ConfigFlags flags)
    {
        return SecondTextConverter.Instance[flags.HasFlag(ConfigFlags.Alpha)];
    }

    protected override void WriteValue(ref ConfigFlags flags, string newValue)
    {
        flags = SecondTextConverter.Instance[newValue] ? flags | ConfigFlags.Alpha : flags & ~ConfigFlags.Alpha;
    }
}

internal sealed class FlagBetaSetting : PageCommandsBase
{
    public override string Name => ResourceLoader.LookupString(32706);

    protected override string Label => ResourceLoader.LookupString(32320);

    protected override string CommandName => ResourceLoader.LookupString(32505);

    protected override string Description => ResourceLoader.LookupString(29941);

    protected override string ReadValue(ConfigFlags flags)
    {
        return SecondTextConverter.Instance[flags.HasFlag(ConfigFlags.Beta)];
    }

    protected override void WriteValue(ref ConfigFlags flags, string newValue)
    {
        flags = SecondTextConverter.Instance[newValue] ? flags | ConfigFlags.Beta : flags & ~ConfigFlags.Beta;
    }
}

internal sealed class TagListSetting : TagCommandsBase
{
    private VerbosityNames names;

    public override string Name => ResourceLoader.LookupString(16442);

    protected override string Label => ResourceLoader.LookupString(16617);

    protected override string CommandName => ResourceLoader.LookupString(30855);

    protected override string Description => ResourceLoader.LookupString(30859) + string.Join(ResourceLoader.LookupString(30546), this.names.Values.Select(v => v.ToLower()));

    protected override string ReadValue(LogSettings log)
    {
        return this.names[log.Verbosity];
    }

    protected override void WriteValue(LogSettings log, string newValue)
    {
        log.Verbosity = this.names[newValue];
    }

    public TagListSetting()
    {
        this.names = new VerbosityNames();
    }
}

internal sealed class ExtensionSetting : TagCommandsBase
{
    public override string Name => ResourceLoader.LookupString(16577);

    protected override string Label => ResourceLoader.LookupString(16572);

    protected override string CommandName => ResourceLoader.LookupString(16530);

    protected override string Description => ResourceLoader.LookupString(16522);

    protected override string ReadValue(LogSettings log)
    {
        return SecondTextConverter.Instance[log.FileLogEnabled];
    }

    protected override void WriteValue(LogSettings log, string newValue)
    {
        log.FileLogEnabled = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class NameSetting : TagCommandsBase
{
    public override string Name => ResourceLoader.LookupString(32722);

    protected override string Label => ResourceLoader.LookupString(32702);

    protected override string CommandName => ResourceLoader.LookupString(32663);

    protected override string Description => ResourceLoader.LookupString(32668);

    protected override string ReadValue(LogSettings log)
    {
        return SecondTextConverter.Instance[log.CleanupEnabled];
    }

    protected override void WriteValue(LogSettings log, string newValue)
    {
        log.CleanupEnabled = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class DepthSetting : TagCommandsBase
{
    public override string Name => ResourceLoader.LookupString(32361);

    protected override string Label => ResourceLoader.LookupString(29959);

    protected override string CommandName => ResourceLoader.LookupString(30203);

    protected override string Description => ResourceLoader.LookupString(30178);

    protected override string ReadValue(LogSettings log)
    {
        return log.RetentionDays.ToString();
    }

    protected override void WriteValue(LogSettings log, string newValue)
    {
        log.RetentionDays = int.Parse(newValue);
    }
}

internal sealed class ItemListSetting : UserCommandsBase
{
    private ProxyModeNames modes;

    public override string Name => ResourceLoader.LookupString(32494);

    protected override string Label => ResourceLoader.LookupString(32479);

    protected override string CommandName => ResourceLoader.LookupString(32461);

    protected override string Description => ResourceLoader.LookupString(32444) + string.Join(ResourceLoader.LookupString(32398), new string[]
    {
        this.modes.LowercaseValues
    });

    protected override string ReadValue(ServerConfig server)
    {
        return this.modes[server.Mode];
    }

    protected override void WriteValue(ServerConfig server, string newValue)
    {
        server.Mode = this.modes[newValue];
    }

    public ItemListSetting()
    {
        this.modes = ProxyModeNames.Instance;
    }
}

internal sealed class PathSetting : UserCommandsBase
{
    public override string Name => ResourceLoader.LookupString(32436);

    protected override string Label => ResourceLoader.LookupString(32400);

    protected override string CommandName => ResourceLoader.LookupString(40330);

    protected override string Description => ResourceLoader.LookupString(40048);

    protected override string ReadValue(ServerConfig server)
    {
        return server.Endpoint;
    }

    protected override void WriteValue(ServerConfig server, string newValue)
    {
        server.Endpoint = newValue;
    }
}

internal sealed class CountSetting : UserCommandsBase
{
    public override string Name => ResourceLoader.LookupString(40016);

    protected override string Label => ResourceLoader.LookupString(40029);

    protected override string CommandName => ResourceLoader.LookupString(40012);

    protected override string Description => ResourceLoader.LookupString(39991);

    protected override string ReadValue(ServerConfig server)
    {
        return server.Port.ToString();
    }

    protected override void WriteValue(ServerConfig server, string newValue)
    {
        server.Port = int.Parse(newValue);
    }
}

internal sealed class ModeSetting : UserCommandsBase
{
    public override string Name => ResourceLoader.LookupString(32397);

    protected override string Label => ResourceLoader.LookupString(32072);

    protected override string CommandName => ResourceLoader.LookupString(32033);

    protected override string Description => ResourceLoader.LookupString(32005);

    protected override string ReadValue(ServerConfig server)
    {
        return SecondTextConverter.Instance[server.Enabled];
    }

    protected override void WriteValue(ServerConfig server, string newValue)
    {
        server.Enabled = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class StatusSetting : UserCommandsBase
{
    public override string Name => ResourceLoader.LookupString(32067);

    protected override string Label => ResourceLoader.LookupString(32022);

    protected override string CommandName => ResourceLoader.LookupString(31825);

    protected override string Description => ResourceLoader.LookupString(31820);

    protected override string ReadValue(ServerConfig server)
    {
        return server.Host;
    }

    protected override void WriteValue(ServerConfig server, string newValue)
    {
        server.Host = newValue;
    }
}

internal sealed class TitleSetting : UserCommandsBase
{
    public override string Name => ResourceLoader.LookupString(31904);

    protected override string Label => ResourceLoader.LookupString(31614);

    protected override string CommandName => ResourceLoader.LookupString(31597);

    protected override string Description => ResourceLoader.LookupString(31568);

    protected override string ReadValue(ServerConfig server)
    {
        return server.Domain;
    }

    protected override void WriteValue(ServerConfig server, string newValue)
    {
        server.Domain = newValue;
    }
}

internal sealed class AuthorSetting : UserCommandsBase
{
    public override string Name => ResourceLoader.LookupString(31548);

    protected override string Label => ResourceLoader.LookupString(31525);

    protected override string CommandName => ResourceLoader.LookupString(31518);

    protected override string Description => ResourceLoader.LookupString(31500);

    protected override string ReadValue(ServerConfig server)
    {
        return server.Description;
    }

    protected override void WriteValue(ServerConfig server, string newValue)
    {
        server.Description = newValue;
    }
}

internal sealed class ColorSetting : QuotaCommandsBase
{
    public override string Name => ResourceLoader.LookupString(31671);

    protected override string Label => ResourceLoader.LookupString(31310);

    protected override string CommandName => ResourceLoader.LookupString(31466);

    protected override string Description => ResourceLoader.LookupString(31130);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.SkipIntro.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.SkipIntro.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class IndexSetting : QuotaCommandsBase
{
    public override string Name => ResourceLoader.LookupString(30724);

    protected override string Label => ResourceLoader.LookupString(30966);

    protected override string CommandName => ResourceLoader.LookupString(37410);

    protected override string Description => ResourceLoader.LookupString(37622);

    public override string ReadValue(AppSettings cfg)
    {
        return cfg.BufferSize.IntValue.ToString();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.BufferSize.IntValue = System.Convert.ToInt32(newValue);
    }
}

internal sealed class ZoneSetting : BucketCommandsBase
{
    public override string Name => ResourceLoader.LookupString(30545);

    protected override string Label => ResourceLoader.LookupString(30539);

    protected override string CommandName => ResourceLoader.LookupString(30474);

    protected override string Description => ResourceLoader.LookupString(30707);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.AutoUpdate.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.AutoUpdate.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class OwnerSetting : BucketCommandsBase
{
    public override string Name => ResourceLoader.LookupString(30631);

    protected override string Label => ResourceLoader.LookupString(30623);

    protected override string CommandName => ResourceLoader.LookupString(30319);

    protected override string Description => ResourceLoader.LookupString(30292);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.Verbose.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.Verbose.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class EndpointSetting : BucketCommandsBase
{
    public override string Name => ResourceLoader.LookupString(30233);

    protected override string Label => ResourceLoader.LookupString(30455);

    protected override string CommandName => ResourceLoader.LookupString(30423);

    protected override string Description => ResourceLoader.LookupString(30428);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.TrustAllCertificates.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.TrustAllCertificates.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class StepSizeSetting : BucketCommandsBase
{
    public override string Name => ResourceLoader.LookupString(30363);

    protected override string Label => ResourceLoader.LookupString(30079);

    protected override string CommandName => ResourceLoader.LookupString(30043);

    protected override string Description => ResourceLoader.LookupString(30018);

    public override string ReadValue(AppSettings cfg)
    {
        return cfg.PollIntervalMs.IntValue.ToString();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        decimal value = int.Parse(newValue);
        cfg.PollIntervalMs.IntValue = ((value > decimal.Zero) ? ((int)(Math.Round(value / new decimal(1000)) * new decimal(1000))) : 1000);
    }
}

internal sealed class SlotSetting : BucketCommandsBase
{
    public override string Name => ResourceLoader.LookupString(30157);

    protected override string Label => ResourceLoader.LookupString(30120);

    protected override string CommandName => ResourceLoader.LookupString(30088);

    protected override string Description => ResourceLoader.LookupString(29809);

    public override string ReadValue(AppSettings cfg)
    {
        return SecondTextConverter.Instance[cfg.MinimizeToTray.Value];
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        cfg.MinimizeToTray.Value = SecondTextConverter.Instance[newValue];
    }
}

internal sealed class DelaySetting : BucketCommandsBase
{
    public override string Name => ResourceLoader.LookupString(29735);

    protected override string Label => ResourceLoader.LookupString(29641);

    protected override string CommandName => ResourceLoader.LookupString(29593);

    protected override string Description => ResourceLoader.LookupString(29569);

    public override string ReadValue(AppSettings cfg)
    {
        return cfg.SessionLifetimeMs.IntValue.ToString();
    }

    public override void WriteValue(AppSettings cfg, string newValue)
    {
        decimal value = int.Parse(newValue);
        cfg.SessionLifetimeMs.IntValue = ((value > decimal.Zero) ? ((int)(Math.Round(value / new decimal(1000)) * new decimal(1000))) : 1000);
    }
}
