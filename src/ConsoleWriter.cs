using System;

static class ConsoleWriter
{
    public static void WriteColored(ConsoleColor c, string text)
    {
        var prevColor = Console.ForegroundColor;
        Console.ForegroundColor = c;
        Console.Write(text);
        Console.ForegroundColor = prevColor;
    }

    public static void WriteWarning(string msg)
    {
        WriteColored(ConsoleColor.Yellow, msg);
    }

    public static void WriteError(string msg)
    {
        WriteColored(ConsoleColor.Red, msg);
    }

    public static void WriteMarkup(string text)
    {
        var outText = text.Split(new[] { ResourceLoader.LookupString(29092), ResourceLoader.LookupString(28780) }, StringSplitOptions.None);

        for (var i = 0; i < outText.Length; i++)
        {
            if (i % 2 == 0)
            {
                Console.Write(outText[i]);
                continue;
            }

            var color = outText[i].Split(']')[0];
            var toPrint = outText[i].Substring(color.Length + 1);
            WriteColored((ConsoleColor)Enum.Parse(typeof(ConsoleColor), color), toPrint);
        }

        Console.WriteLine();
    }
}
