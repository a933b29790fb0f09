/*
 * Checks whether the current Windows user is in the Administrators role and, if not, starts a new
 * copy of the executing assembly with a resource-defined Verb and the original arguments
 * re-quoted. RelaunchAsAdmin returns true when the process is already elevated or the start
 * succeeds, and false only when Process.Start throws Win32Exception. It does not end the current
 * process.
 */
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Text;

public static class ElevationHelper {
    public static bool IsAdministrator {
        get {
            using (var identity = WindowsIdentity.GetCurrent()) {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }

    public static bool RelaunchAsAdmin(string[] args) {
        if (!IsAdministrator) {
            try {
                // Arguments are quoted and then joined with a separator, so an argument that
                // contains the separator reaches the new process whole.
                Process.Start(new ProcessStartInfo() { FileName = Assembly.GetExecutingAssembly().Location, Verb = ResourceLoader.LookupString(39799), Arguments = string.Join(ResourceLoader.LookupString(39793), System.Array.ConvertAll(args, QuoteArgument)) });
            } catch (System.ComponentModel.Win32Exception) {
                return false;
            }
        }

        return true;
    }

    private static string QuoteArgument(string arg) {
        // An empty string also goes through quoting and becomes "", so it still counts as an
        // argument.
        if (arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0) {
            return arg;
        }
        var sb = new StringBuilder("\"");
        int backslashes = 0;
        foreach (char c in arg) {
            if (c == '\\') {
                backslashes++;
                continue;
            }
            // Backslashes before a quote are doubled plus one, and other backslashes are kept, so
            // a\"b becomes "a\\\"b". Trailing backslashes are doubled below so that they do not
            // escape the closing quote.
            sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
            backslashes = 0;
            sb.Append(c);
        }
        sb.Append('\\', backslashes * 2).Append('"');
        return sb.ToString();
    }
}
