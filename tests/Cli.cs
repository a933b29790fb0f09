using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

// The account store, the settings and the console are process-wide, so the test classes run one
// after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the built program as a child process under Mono, with HOME and XDG_CONFIG_HOME in a
/// folder of the test's own, as a user would start it.
/// </summary>
internal static class Cli
{
    public static string T(int id) => ResourceLoader.LookupString(id);

    /// <summary>
    /// An S3-compatible account's properties: host, key, secret and the passphrase "pass".
    /// </summary>
    public static string Props(string host, string key, string secret) =>
        T(5606) + "=" + host + "," + T(8102) + "=" + key + "," + T(8104) + "=" + secret + "," + T(5400) + "=pass";

    /// <summary>
    /// The in-process tests keep the settings and accounts of this run in a folder of their own.
    /// </summary>
    public static void UseOwnHome()
    {
        if (Environment.GetEnvironmentVariable("CYLELIN_TESTS_HOME") != null)
            return;
        string home = NewHome();
        Environment.SetEnvironmentVariable("CYLELIN_TESTS_HOME", home);
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
    }

    public static string NewHome()
    {
        string home = Path.Combine(Path.GetTempPath(), "cylelin-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(home);
        return home;
    }

    public static int Run(string home, out string output, params string[] args)
    {
        var start = new ProcessStartInfo("mono", "\"" + new Uri(typeof(ICommandHost).Assembly.CodeBase).LocalPath + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        start.EnvironmentVariables["HOME"] = home;
        start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
        start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local");
        using (var process = Process.Start(start))
        {
            process.StandardInput.Close();
            var error = process.StandardError.ReadToEndAsync();
            output = process.StandardOutput.ReadToEnd() + error.Result;
            if (!process.WaitForExit(60000))
            {
                process.Kill();
            }
            return process.ExitCode;
        }
    }
}
