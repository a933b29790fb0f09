using System.Text;

/// <summary>
/// The summary printed before the y/n prompt: what the transfer will copy, leave out and find
/// only in the destination, counted on files; without brief, one line for each such file first.
/// </summary>
internal static class TransferSummary
{
    public static string Describe(FsNode source, FsNode target, bool brief, StringBuilder text)
    {
        StringBuilder builder = text ?? new StringBuilder();
        long[] counts = new long[7];
        long[] sizes = new long[7];
        Count(source, counts, sizes, brief ? null : builder, false);
        Count(target, counts, sizes, brief ? null : builder, true);
        builder.AppendFormat("New: {0} ({1}), changed: {2} ({3}), duplicates left out: {4} ({5}), only in destination: {6} ({7}), unreadable: {8}; source: {9} files ({10})",
            counts[0], ByteSizeFormatter.FormatBytes(sizes[0]), counts[1], ByteSizeFormatter.FormatBytes(sizes[1]),
            counts[2], ByteSizeFormatter.FormatBytes(sizes[2]), counts[3], ByteSizeFormatter.FormatBytes(sizes[3]),
            counts[4], counts[5], ByteSizeFormatter.FormatBytes(sizes[5]));
        return builder.ToString();
    }

    /// <summary>
    /// Slots: 0 new, 1 changed, 2 duplicates, 3 only in destination, 4 unreadable, 5 all source
    /// files. Folders are walked, not counted.
    /// </summary>
    private static void Count(FsNode folder, long[] counts, long[] sizes, StringBuilder lines, bool isTarget)
    {
        foreach (FsNode child in folder.Children)
        {
            if (child.IsDirectory)
            {
                Count(child, counts, sizes, lines, isTarget);
                continue;
            }
            int slot;
            string mark;
            if (isTarget)
            {
                slot = child.State == Priority.Low ? 3 : (child.State == Priority.High ? 4 : -1);
                mark = slot == 3 ? "- " : "! ";
            }
            else
            {
                counts[5]++;
                sizes[5] += child.Size;
                switch (child.State)
                {
                    case Priority.Low: slot = 0; mark = "+ "; break;
                    case Priority.Normal: slot = 1; mark = "* "; break;
                    case Priority.Highest: slot = 2; mark = "= "; break;
                    case Priority.High: slot = 4; mark = "! "; break;
                    default: slot = -1; mark = null; break;
                }
            }
            if (slot < 0)
            {
                continue;
            }
            counts[slot]++;
            sizes[slot] += child.Size;
            if (lines != null)
            {
                lines.AppendLine(mark + child.FullPath + (string.IsNullOrEmpty(child.Name) ? string.Empty : " (" + child.Name + ")"));
            }
        }
    }
}
