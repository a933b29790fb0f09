using System;

/// <summary>
/// Prints the entries of the cache file, or removes those of the path in args[2].
/// </summary>
sealed class CacheHandler : PatternLookup
{
    public override string Name => nameof(CacheHandler);

    public override uint Execute(string[] args)
    {
        if (args.Length > 2)
        {
            CacheFile.Remove(args[2]);
            return 0u;
        }

        foreach (var item in CacheFile.Load())
            Console.WriteLine(item.Label);
        return 0u;
    }
}
