/*
 * Parses filter arguments in which the only extra key allowed is a switch that turns the filter on
 * or off. FilterArgumentParser runs first, and each leftover word must be that switch, given once
 * with a non-blank value and read through ParseFlag into IsEnabled. Any other leftover throws
 * FormatException, and with no leftovers IsEnabled stays false.
 */
using System;
using System.Collections.Generic;

internal sealed class FilterParser
{
    private readonly FilterGroup filter;

    private readonly bool enabled;

    public FilterGroup Filter
    {
        get { return this.filter; }
    }

    public bool IsEnabled
    {
        get { return this.enabled; }
    }

    public FilterParser(IEnumerable<string> args)
    {
        FilterArgumentParser parser = new FilterArgumentParser(args);
        bool flag = false;
        string[] f = parser.UnknownArguments;
        int num = 0;
        while (num < f.Length)
        {
            string text = f[num];
            int num2 = text.IndexOf('=');
            // num2 <= 0 rejects a word without '=' and a word starting with '=', such as =x.
            if (num2 <= 0)
                throw new FormatException(ResourceLoader.LookupString(121) + text);
            string text2 = text.Substring(0, num2).ToLowerInvariant();
            string text3 = text.Substring(num2 + 1);
            if (text2 != ResourceLoader.LookupString(16063))
                throw new FormatException(ResourceLoader.LookupString(16039) + text2 + ResourceLoader.LookupString(16027));
            // flag marks that the switch was already read, so a second copy throws even when it
            // repeats the same value.
            if (flag || string.IsNullOrWhiteSpace(text3))
                throw new FormatException(ResourceLoader.LookupString(16025) + text2 + ResourceLoader.LookupString(16027));
            this.enabled = FilterArgumentParser.ParseFlag(text2, text3);
            flag = true;

            num++;
        }

        this.filter = parser.Filter;
    }
}
