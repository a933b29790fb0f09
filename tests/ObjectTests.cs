using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Xunit;
using static Cli;

/// <summary>
/// The object commands against the S3 stand-in (stubs/s3stub.py). The stand-in's hidden strings
/// keep an account's stored fields out of the accounts file, so a new process finds no account:
/// these run in the test process, the account added through the account group as in AccountTests.
/// </summary>
public class ObjectTests : IDisposable
{
    private readonly Process stub;
    private readonly string root = Path.Combine(Path.GetTempPath(), "cylelin-stub-" + Guid.NewGuid().ToString("N"));
    private readonly int port;
    private readonly string account = "obj" + Guid.NewGuid().ToString("N").Substring(0, 8);

    static ObjectTests()
    {
        Cli.UseOwnHome();
    }

    public ObjectTests()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Directory.CreateDirectory(root);
        string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "s3stub.py");
        stub = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" --port " + port + " --root \"" + root + "\"") { UseShellExecute = false });
        for (int i = 0; i < 50 && Get("/") == null; i++)
            System.Threading.Thread.Sleep(100);
        new SettingsProvider().Handle(new[] { T(8174), T(12285), T(25866), account,
            Props("http://127.0.0.1:" + port, "AK", "SK") + "," + T(1415) + "=false" });
    }

    public void Dispose()
    {
        if (!stub.HasExited)
            stub.Kill();
        stub.WaitForExit();
    }

    private bool Put(string path, string body)
    {
        try
        {
            using (var client = new WebClient())
            {
                client.UploadString("http://127.0.0.1:" + port + path, "PUT", body);
            }
            return true;
        }
        catch (WebException)
        {
            return false;
        }
    }

    [DllImport("libc")]
    private static extern int dup(int fd);

    [DllImport("libc")]
    private static extern int dup2(int fd, int fd2);

    /// <summary>
    /// The runner sets the console's encoding, which opens a new writer on standard output, so
    /// the output is caught at the file descriptor.
    /// </summary>
    private uint Run(out string output, params string[] args)
    {
        var full = new string[args.Length + 2];
        full[0] = T(11788);
        full[1] = args[0];
        full[2] = account + ":pass";
        Array.Copy(args, 1, full, 3, args.Length - 1);
        return Catalog(out output, full);
    }

    /// <summary>
    /// Runs a catalog command in-process, bounded to a minute.
    /// </summary>
    private uint Catalog(out string output, params string[] full)
    {
        string file = Path.GetTempFileName();
        int saved = dup(1);
        uint code = 0;
        using (var stream = File.Create(file))
        {
            dup2((int)stream.SafeFileHandle.DangerousGetHandle(), 1);
            var run = new System.Threading.Thread(() => code = new ModuleCatalog().Handle(full)) { IsBackground = true };
            run.Start();
            bool ended = run.Join(60000);
            Console.Out.Flush();
            dup2(saved, 1);
            Assert.True(ended, string.Join(" ", full) + " did not end");
        }
        output = File.ReadAllText(file);
        return code;
    }

    [Fact]
    public void ListsTheBucketsAndWarnsOfAMissingOne()
    {
        Put("/photos", "");
        Put("/notes", "");
        Assert.Equal(0u, Run(out string buckets, T(14567)));
        Assert.Contains("photos", buckets);
        Assert.Contains("notes", buckets);
        Assert.Equal(31u, Run(out _, T(14567), "missing"));
        // An account that is not in the store is refused, not replaced by another one.
        Assert.Equal(87u, Catalog(out _, T(11788), T(14567), "nobody:pass"));
    }

    [Fact]
    public void DownloadsAKey()
    {
        // The stand-in's separator between bucket and key is the token s75254, of which the key
        // keeps all but the first character.
        Put("/data", "");
        Put("/data/75254a.txt", "hello");
        string target = Path.Combine(root, "target");
        Directory.CreateDirectory(target);
        Assert.True(0u == Run(out string output, T(1510), "data" + T(75254) + "a.txt", target), output);
        Assert.Equal("hello", File.ReadAllText(Path.Combine(target, "75254a.txt")));
    }

    private string Get(string path)
    {
        try
        {
            using (var client = new WebClient())
                return client.DownloadString("http://127.0.0.1:" + port + path);
        }
        catch (WebException)
        {
            return null;
        }
    }

    [Fact]
    public void UploadsAFolderMaskWholeAndInParts()
    {
        Put("/data", "");
        string source = Path.Combine(root, "source");
        Directory.CreateDirectory(source);
        File.WriteAllText(Path.Combine(source, "a.txt"), "hello");
        File.WriteAllText(Path.Combine(source, "big.txt"), "hello multipart world");
        File.WriteAllText(Path.Combine(source, "c.log"), "left out");
        var settings = AppSettings.Instance;
        bool parts = settings.UseCompression.Value;
        long threshold = settings.MaxCacheBytes.LongValue;
        settings.UseCompression.Value = true;
        settings.MaxCacheBytes.LongValue = 8;
        try
        {
            Assert.True(0u == Run(out string output, T(19957), Path.Combine(source, "*.txt"), "data" + T(75254) + "up"), output);
            // A file in parts to a missing bucket fails, and the run still ends.
            Assert.Equal(31u, Run(out _, T(19957), Path.Combine(source, "big.txt"), "missing" + T(75254) + "up"));
        }
        finally
        {
            settings.UseCompression.Value = parts;
            settings.MaxCacheBytes.LongValue = threshold;
        }
        // The key is the prefix, the separator token s88071 and the file name.
        Assert.Equal("hello", Get("/data/75254up" + T(88071) + "a.txt"));
        Assert.Equal("hello multipart world", Get("/data/75254up" + T(88071) + "big.txt"));
        Assert.Null(Get("/data/75254up" + T(88071) + "c.log"));
    }

    [Fact]
    public void UploadAsksForEachExistingKeyUntilAnAnswerIsForAll()
    {
        Put("/data", "");
        string source = Path.Combine(root, "again");
        Directory.CreateDirectory(source);
        string[] keys = { "/data/75254up" + T(88071) + "a.txt", "/data/75254up" + T(88071) + "b.txt" };
        foreach (string key in keys)
            Put(key, "old");
        File.WriteAllText(Path.Combine(source, "a.txt"), "new");
        File.WriteAllText(Path.Combine(source, "b.txt"), "new");
        // sa skips this key and all that follow, so no second question is asked.
        string output = null;
        Assert.True(0u == WithInput("sa\n", () => Run(out output, T(19957), Path.Combine(source, "*.txt"), "data" + T(75254) + "up")), output);
        Assert.All(keys, key => Assert.Equal("old", Get(key)));
        // s skips only the key asked about; the next is asked about and overwritten.
        Assert.True(0u == WithInput("s\no\n", () => Run(out output, T(19957), Path.Combine(source, "*.txt"), "data" + T(75254) + "up")), output);
        Assert.Single(keys, key => Get(key) == "new");
        // At the end of input no answer can follow, and the upload says so.
        WithInput("", () => Run(out output, T(19957), Path.Combine(source, "*.txt"), "data" + T(75254) + "up"));
        Assert.Contains(new EndOfStreamException().Message, output);
    }

    [Fact]
    public void DeletesAKey()
    {
        Put("/data", "");
        Put("/data/75254a.txt", "hello");
        Assert.True(0u == Run(out string output, T(3408), "data" + T(75254) + "a.txt"), output);
        Assert.Null(Get("/data/75254a.txt"));
    }

    [Fact]
    public void CopiesAKeyOnTheServerOverAnExistingOne()
    {
        Put("/data", "");
        Put("/other", "");
        Put("/data/75254a.txt", "hello");
        Put("/other/75254copy" + T(88071) + "75254a.txt", "old");
        // The target exists: the copy asks, and the answer o overwrites it.
        string output = null;
        Assert.True(0u == WithInput("o\n", () => Run(out output, T(3415), "data" + T(75254) + "a.txt", "other" + T(75254) + "copy")), output);
        Assert.Equal("hello", Get("/other/75254copy" + T(88071) + "75254a.txt"));
        Assert.Equal("hello", Get("/data/75254a.txt"));
    }

    [Fact]
    public void CopyWarnsOfNoMatchOnlyWhenNoListingPageMatched()
    {
        // The stand-in's glob for "x*y" matches keys holding its token form, a '*' that the client
        // then sends as a token, so the copy itself fails. A listing page holds 1000 keys: the one
        // match is on the first page, none on the second.
        Put("/data", "");
        Put("/data/75254x" + T(40370) + "75254x*y" + T(36321), "hello");
        for (int i = 0; i < 1000; i++)
            Put("/data/75254xz" + i, "");
        Run(out string output, T(3415), "data" + T(75254) + "x*y", "data" + T(75254) + "copy");
        Assert.DoesNotContain(T(4029), output);
        Run(out output, T(3415), "data" + T(75254) + "x*z", "data" + T(75254) + "copy");
        Assert.Contains(T(4029), output);
    }

    /// <summary>
    /// The runner's console encoding opens standard input anew, so the input is given at the file
    /// descriptor.
    /// </summary>
    private uint WithInput(string text, Func<uint> run)
    {
        string input = Path.GetTempFileName();
        File.WriteAllText(input, text);
        int saved = dup(0);
        using (var stream = File.OpenRead(input))
        {
            dup2((int)stream.SafeFileHandle.DangerousGetHandle(), 0);
            try
            {
                return run();
            }
            finally
            {
                dup2(saved, 0);
            }
        }
    }

    [Fact]
    public void MovesAKeyOnTheServer()
    {
        Put("/data", "");
        Put("/other", "");
        Put("/data/75254a.txt", "hello");
        Assert.True(0u == Run(out string output, T(4310), "data" + T(75254) + "a.txt", "other" + T(75254) + "moved"), output);
        Assert.Equal("hello", Get("/other/75254moved" + T(88071) + "75254a.txt"));
        Assert.Null(Get("/data/75254a.txt"));
    }

    [Fact]
    public void HelpPrintsOneUsageOrAll()
    {
        Assert.Equal(0u, Catalog(out string all, T(11788), "help"));
        Assert.Contains(T(19957), all);
        Assert.Contains(T(4310), all);
        Assert.Equal(0u, Catalog(out string one, T(11788), "help", T(3408)));
        Assert.Contains(T(3408), one);
        Assert.DoesNotContain(T(19957), one);
        Assert.Equal(87u, Catalog(out _, T(11788), "help", "missing"));
    }

    [Fact]
    public void ListsAStoredDefinitionByName()
    {
        string store = Path.Combine(AppSettings.Instance.DirectoryPath, "nodes.json");
        File.WriteAllText(store, "[{\"machineName\":\"nightly\",\"product\":\"jobs/nightly\"}]");
        try
        {
            Assert.Equal(0u, Catalog(out string output, T(11788), "listnodes", "nightly"));
            Assert.Contains("jobs/nightly", output);
            Assert.Equal(87u, Catalog(out _, T(11788), "listnodes", "weekly"));
        }
        finally
        {
            File.Delete(store);
        }
    }

    // The tree transfers: a remote side carries a 3-character prefix ("abc" here), and the
    // permissions file's g answers the y/n prompt.
    private string Permissions(string json)
    {
        string file = Path.Combine(root, "permissions.json");
        File.WriteAllText(file, json);
        return file;
    }

    [Fact]
    public void UploadsATreeAfterThePromptOrItsSwitch()
    {
        // The local scan searches with the token s73863 as its pattern, so the tree is named so.
        Put("/data", "");
        string source = Path.Combine(root, "tree");
        Directory.CreateDirectory(Path.Combine(source, T(73863)));
        File.WriteAllText(Path.Combine(source, T(73863), T(73863)), "deep");
        string key = "/data/up/" + T(73863) + "/" + T(73863);
        // Without the switch the transfer asks, and the end of input declines it.
        Assert.Equal(0u, WithInput("", () => Run(out _, T(8392), source, "abcdata/up")));
        Assert.Null(Get(key));
        Assert.True(0u == Run(out string output, T(8392), source, "abcdata/up", Permissions("{\"g\":true}")), output);
        Assert.Equal("deep", Get(key));
    }

    [Fact]
    public void DownloadsABucketAsATree()
    {
        // A listing under a key prefix sends its '/' as the token s85904, so the whole bucket is read.
        Put("/data", "");
        Put("/data/up/a.txt", "hello");
        string target = Path.Combine(root, "back");
        Assert.True(0u == Run(out string output, T(8392), "abcdata", target, Permissions("{\"g\":true}")), output);
        Assert.Equal("hello", File.ReadAllText(Path.Combine(target, "up", "a.txt")));
    }

    [Fact]
    public void UpdateRunsAStoredDefinitionWithItsOwnOrNewPermissions()
    {
        Put("/data", "");
        Put("/data/a.txt", "hello");
        string target = Path.Combine(root, "nightly");
        string store = Path.Combine(AppSettings.Instance.DirectoryPath, "nodes.json");
        File.WriteAllText(store, "[{\"machineName\":\"nightly\",\"primaryKey\":\"abcdata\",\"secondaryKey\":\"" + target + "\",\"options\":{\"g\":true}}]");
        try
        {
            // New permissions replace the stored ones: this run asks, and the end of input declines it.
            Assert.Equal(0u, WithInput("", () => Run(out _, T(21654), "nightly", Permissions("{}"))));
            Assert.False(File.Exists(Path.Combine(target, "a.txt")));
            Assert.True(0u == Run(out string output, T(21654), "nightly"), output);
            Assert.Equal("hello", File.ReadAllText(Path.Combine(target, "a.txt")));
        }
        finally
        {
            File.Delete(store);
        }
    }
}
