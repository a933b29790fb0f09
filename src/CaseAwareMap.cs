/// <summary>
/// Extends the dictionary map for string values with two public switches: one makes lookups throw
/// when nothing is found, and the other lets value lookups ignore case. Both start false, so until
/// they are set the map behaves like its base and falls back to the defaults given at construction.
/// </summary>
internal class CaseAwareMap<TKey> : DictionaryMap<TKey, string>
{
    public bool throwOnMissing;
    public bool ignoreCase;
    public CaseAwareMap(global::System.Collections.Generic.Dictionary<TKey, string> dictionary, TKey defaultKey = default(TKey), string defaultValue = null)
        : base(dictionary, defaultKey, defaultValue)
    {
    }
    public string LowercaseValues
    {
        get
        {
            // Values are lowercased with the current culture and joined with a comma and a space,
            // in the dictionary's enumeration order.
            return 
            global::System.String.Join
            (
                ", "
                , 
                global::System.Linq.Enumerable.Select
                (
                    dictionary.Values
                    , 
                    value => value.ToLower()
                )
            );
        }
    }
    public override string GetValue(TKey key) 
    {
        // A missing key throws only when throwOnMissing is set; otherwise the base lookup returns
        // the default value.
        if (dictionary.ContainsKey(key) 
        == 
        false) 
        {
            if (this.throwOnMissing 
            != 
            false)
            {
                throw new global::System.Exception(string.Format("no type exists for '{0}'", key)) ;
            }
        }
        return base.GetValue(key) ;
    }
    public override TKey 
    GetKey(string value)
    {
        if (this.ignoreCase 
        == 
        false)
        {
            // The case-sensitive path uses the base exact match, which returns the default key and
            // never throws, even when throwOnMissing is set.
            return base.GetKey(value);
        }
        // The first entry that matches while ignoring case wins, so with the values "Foo" and
        // "FOO" the key enumerated first is returned.
        foreach (var pair in dictionary)
        {
            if 
            (
                pair.Value.Equals
                (
                    value
                    , 
                    global::System.StringComparison.
                    InvariantCultureIgnoreCase
                )
                == 
                true
            )
            {
                return pair.Key;
            }
        }
        if (this.throwOnMissing 
        != 
        false)
        {
            throw new global::System.Exception("not found for value: " + value);
        }
        return defaultKey;
    }
}
