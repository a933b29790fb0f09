using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;

/// <summary>
/// Administrator check and restart helpers using the Windows identity of the current process.
/// </summary>
public static class ElevationHelper {
    public static bool IsAdministrator {
        get {
            using (var identity = WindowsIdentity.GetCurrent()) {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }

    /// <summary>
    /// Returns true when already elevated or when the elevated start was launched. It returns false
    /// if the start throws Win32Exception, for example when the elevation prompt is declined.
    /// </summary>
    public static bool RelaunchAsAdmin(string[] args) {
        if (!IsAdministrator) {
            try {
                // Arguments are joined with a separator and are not quoted, so an argument that
                // contains the separator reaches the new process split.
                Process.Start(new ProcessStartInfo() { FileName = Assembly.GetExecutingAssembly().Location, Verb = ResourceLoader.LookupString(39799), Arguments = string.Join(ResourceLoader.LookupString(39793), args) });
            } catch (System.ComponentModel.Win32Exception) {
                return false;
            }
        }

        return true;
    }
}
