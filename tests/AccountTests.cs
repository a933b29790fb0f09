using System;
using System.IO;
using System.Linq;
using Xunit;
using static Cli;

// The account group runs in-process through SettingsProvider.Handle: the stand-in's hidden strings
// keep an account's fields out of the accounts file, so a new process would find none. The store
// is process-wide, so each test uses its own account names.
public class AccountTests
{
    static AccountTests()
    {
        Cli.UseOwnHome();
    }

    private static string Group => T(8174);
    private static string Add => T(12285);
    private static string Set => T(12281);
    private static string Compatible => T(25866);

    private static uint Run(out string output, params string[] args)
    {
        var writer = new StringWriter();
        var previous = Console.Out;
        Console.SetOut(writer);
        try
        {
            return new SettingsProvider().Handle(args);
        }
        finally
        {
            Console.SetOut(previous);
            output = writer.ToString();
        }
    }

    private static AccountBase Find(string name) => ProfileStore.Items.SingleOrDefault(a => a.RegionCode == name);

    // The stand-in hides GlobRegex's anchors and wildcards, so names are matched by account id.
    private static string Id(string name) => Find(name).DisplayName;

    [Fact]
    public void AddsAnS3CompatibleAccount()
    {
        Assert.Equal(0u, Run(out _, Group, Add, Compatible, "addOne", Props("http://127.0.0.1:9000", "AK1", "SK1")));
        var account = Find("addOne");
        Assert.IsType<CompatibleProvider>(account);
        Assert.Equal("127.0.0.1:9000", account.CompatibleHost);
        Assert.Equal("AK1", account.AccessKey);
    }

    [Fact]
    public void ListsAllAccountsAndOneByIdWithoutSecrets()
    {
        Run(out _, Group, Add, Compatible, "listA", Props("h1", "AKA", "SECRETA"));
        Run(out _, Group, Add, Compatible, "listB", Props("h2", "AKB", "SECRETB"));
        Assert.Equal(0u, Run(out var all, Group, nameof(ListHandler)));
        Assert.Contains("listA", all);
        Assert.Contains("listB", all);
        Assert.DoesNotContain("SECRETA", all);
        Assert.Equal(0u, Run(out var some, Group, nameof(ListHandler), Id("listB")));
        Assert.Contains("listB", some);
        Assert.DoesNotContain("listA", some);
    }

    [Fact]
    public void SetsAnAccountsHostAndMakesItCurrent()
    {
        Run(out _, Group, Add, Compatible, "setOne", Props("old.host", "AK", "SK"));
        Assert.Equal(0u, Run(out _, Group, Set, Id("setOne"), T(5606) + "=http://new.host:81," + T(9430) + "=true"));
        Assert.Equal("new.host:81", Find("setOne").CompatibleHost);
        Assert.Equal("setOne", ProfileStore.ActiveItem.RegionCode);
    }

    [Fact]
    public void PrintsThePropertiesAnAccountTypeTakes()
    {
        Assert.Equal(160u, Run(out var output, Group, Add, Compatible));
        Assert.Contains(T(5606), output);
        Assert.Contains(T(8104), output);
    }

    [Fact]
    public void ANewPassphraseHoldsWhenAKeyIsSetAfterIt()
    {
        Run(out _, Group, Add, Compatible, "repass", Props("h", "AK", "SK"));
        Assert.Equal(0u, Run(out _, Group, Set, Id("repass"), T(5400) + "=pass," + T(5621) + "=new," + T(8104) + "=SK2"));
        Assert.Equal("new", Find("repass").EncryptionKey);
        Assert.Equal("SK2", Find("repass").SecretKey);
    }

    [Fact]
    public void RemovesOneAccount()
    {
        Run(out _, Group, Add, Compatible, "gone", Props("h", "AK", "SK"));
        Assert.Equal(0u, Run(out _, Group, nameof(ClearHandler), Id("gone")));
        Assert.Null(Find("gone"));
    }

    [Fact]
    public void StoresKeysEncryptedWithThePassphrase()
    {
        Run(out _, Group, Add, Compatible, "locked", Props("h", "AKLOCK", "SKLOCK"));
        var account = Find("locked");
        var copy = AccountBase.Create(account.AccountKind);
        typeof(AccountBase).GetField("encryptedAccessKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(copy, typeof(AccountBase).GetField("encryptedAccessKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(account));
        typeof(AccountBase).GetField("encryptedSecretKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(copy, typeof(AccountBase).GetField("encryptedSecretKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(account));
        Assert.False(copy.Validate(true));
        copy.EncryptionKey = "pass";
        Assert.True(copy.Validate(true));
        Assert.Equal("SKLOCK", copy.SecretKey);
    }

    [Fact]
    public void AnAssumeRoleAccountKeepsItsExternalIdAndSessionNameApart()
    {
        Run(out _, Group, Add, Compatible, "roleSource", Props("h", "AK", "SK"));
        Assert.Equal(0u, Run(out _, Group, Add, T(38220), "role", T(9084) + "=arn," + T(8769) + "=" + Id("roleSource") + "," + T(8982) + "=ext," + T(9194) + "=sess"));
        var role = (AssumeRoleCredentials)Find("role");
        Assert.Equal("ext", role.ExternalId);
        Assert.Equal("sess", role.SessionName);
    }

    [Fact]
    public void UnknownTypeGives87()
    {
        Assert.Equal(87u, Run(out var output, Group, Add, "noSuchType", "x"));
        Assert.Contains(T(3790), output);
    }

    [Fact]
    public void MissingRequiredPropertyGives87AndAddsNothing()
    {
        Assert.Equal(87u, Run(out _, Group, Add, Compatible, "noHost", T(8102) + "=AK," + T(8104) + "=SK"));
        Assert.Null(Find("noHost"));
    }

    [Fact]
    public void UnknownAccountNameGives87()
    {
        Assert.Equal(87u, Run(out var output, Group, Set, "nobody", T(5606) + "=x"));
        Assert.Contains(T(7966) + "nobody", output);
        Assert.Equal(87u, Run(out _, Group, nameof(ClearHandler), "nobody"));
    }

    private sealed class Parser : AccountConfigBase
    {
        public override string Name => "parser";
        public System.Collections.Generic.Dictionary<Property, string> Parse(string text) => ParseProperties(text, false);
    }

    [Fact]
    public void PropertyParsingSkipsUnknownAndMalformedEntriesAndKeepsTheLastOfARepeat()
    {
        var parsed = new Parser().Parse(T(8141) + "=a=b, nope=1, " + T(5606) + " ," + T(8102) + "=x," + T(8102) + "=y");
        Assert.Equal("a" + T(1329) + "b", parsed[AccountConfigBase.Property.Name]);
        Assert.Equal("y", parsed[AccountConfigBase.Property.AccessKeyId]);
        Assert.Equal(2, parsed.Count);
    }
}
