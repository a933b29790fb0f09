/*
 * Checks a name against length, character and content rules and reports the failing rule's message
 * through an out parameter.
 */
using System.Linq;

internal sealed class NameValidator {
    public static bool TryValidate(string name, out string error) {
        return NameValidator.ValidateName(name, false, false, out error);
    }

    public static bool ValidateName(string name, bool allowUppercase, bool allowUnderscore, out string error) {
        error = null;
        // Only the length check returns at once, so a two-character name such as ab stops here.
        // The later checks all run, and when several fail, the message of the last failing one is
        // kept.
        if (string.IsNullOrEmpty(name) || name.Length < 3 || name.Length > 63) {
            error = ResourceLoader.LookupString(76838);
            return false;
        }
        if (!char.IsLetterOrDigit(name.First())) {
            error = ResourceLoader.LookupString(75693);
        }
        if ('-' == name.Last()) {
            error = ResourceLoader.LookupString(75423);
        }
        if (name.Contains(ResourceLoader.LookupString(75099)) || name.Contains(ResourceLoader.LookupString(75019))) {
            error = ResourceLoader.LookupString(75252);
        }
        if (name.ToLower() != name && !allowUppercase) {
            error = ResourceLoader.LookupString(74386);
        }
        if (SensitiveDataDetector.IsSensitiveValue(name)) {
            error = ResourceLoader.LookupString(74025);
        }
        // Allowed characters are letters, digits, hyphen and dot, plus underscore only when
        // allowUnderscore is set.
        if (name.Any(ch => !char.IsLetterOrDigit(ch) && '-' != ch && '.' != ch && !(allowUnderscore && '_' == ch))) {
            error = ResourceLoader.LookupString(88404);
        }
        return string.IsNullOrEmpty(error);
    }

    public static bool IsValid(string name) {
        string error;
        // Adds one more content rule on top of TryValidate, which itself rejects uppercase letters
        // and underscores.
        return NameValidator.TryValidate(name, out error) && !name.Contains(ResourceLoader.LookupString(88539));
    }
}
