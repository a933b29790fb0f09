/// <summary>
/// Reformats JSON text through a chain of resource-string substitutions, splits it on '\n', and
/// indents each line by two spaces for each bracket level opened on earlier lines. The lines are
/// then rejoined with a resource separator. Null or empty input returns an empty string.
/// </summary>
public static class JsonIndenter {
    public static string IndentJson(string json) {
        if (string.IsNullOrEmpty(json)) {
            return string.Empty;
        }

        string[] lines = json
            .Replace(ResourceLoader.LookupString(39807), "")
            .Replace(ResourceLoader.LookupString(39805), "")
            .Replace(ResourceLoader.LookupString(39803), "")
            .Replace(ResourceLoader.LookupString(39801), "")
            .Replace(ResourceLoader.LookupString(39764), ResourceLoader.LookupString(39762))
            .Replace(ResourceLoader.LookupString(35610), ResourceLoader.LookupString(35608))
            .Replace(ResourceLoader.LookupString(43441), ResourceLoader.LookupString(43123))
            .Replace(ResourceLoader.LookupString(43134), ResourceLoader.LookupString(43132))
            .Replace(ResourceLoader.LookupString(43131), ResourceLoader.LookupString(43129))
            .Replace(ResourceLoader.LookupString(43108), ResourceLoader.LookupString(43107))
            .Split('\n');

        int[] indents = new int[lines.Length];
        for (int i = 0; i < lines.Length; i++) {
            if (-1 != lines[i].IndexOfAny(new[] { '{', '[' })) {
                for (int j = i + 1; j < lines.Length; j++) {
                    indents[j] += 2;
                }
            }
            if (-1 != lines[i].IndexOfAny(new[] { '}', ']' })) {
                for (int j = i; j < lines.Length; j++) {
                    indents[j] -= 2;
                }
            }
        }

        for (int i = 0; i < lines.Length; i++) {
            // Lines whose total goes negative, because more closes than opens came before them,
            // are left unpadded.
            if (indents[i] > 0) {
                lines[i] = new string(' ', indents[i]) + lines[i];
            }
        }

        return string.Join(ResourceLoader.LookupString(43119), lines);
    }
}
