/// <summary>
/// Wraps a dictionary for lookups in both directions, by key through GetValue and by value through
/// GetKey. Each returns the default given at construction when nothing matches. Both lookups are
/// virtual so subclasses can change the missing-entry rule, and the indexers route through them.
/// </summary>
internal class DictionaryMap<TKey, TValue>
{
    protected readonly global::System.Collections.Generic.Dictionary<TKey, TValue> 
    dictionary;
    protected readonly TKey 
    defaultKey;
    protected readonly TValue 
    defaultValue;
    public DictionaryMap(global::System.Collections.Generic.Dictionary<TKey, TValue> dictionary, TKey defaultKey, TValue defaultValue)
    {
        // Only the reference is stored, so later changes the caller makes to the dictionary show
        // up in every lookup.
        this.dictionary = dictionary;
        this.defaultKey = defaultKey;
        this.defaultValue = defaultValue;
    }
    public TKey[]
    Keys
    {
        get
        {
            return global::System.Linq.Enumerable.ToArray(dictionary.Keys);
        }
    }
    public TValue[]
    Values
    {
        get
        {
            return global::System.Linq.Enumerable.ToArray(dictionary.Values);
        }
    }
    public TValue 
    this[TKey key]
    {
        get
        {
            return 
            GetValue(key);
        }
    }
    public virtual TValue 
    GetValue(TKey key)
    {
        if (dictionary.ContainsKey(key) 
        == 
        false)
        {
            return defaultValue;
        }
        return dictionary[key];
    }
    public TKey
    this[TValue value]
    {
        get
        {
            return 
            GetKey(value);
        }
    }
    public virtual TKey 
    GetKey(TValue value)
    {
        // This is a linear scan over every entry; if several keys share a value, the first one
        // enumerated is returned.
        foreach (var pair in dictionary)
        {
            var entry = 
            pair.Value;
            if (entry.Equals(value))
            {
                return pair.Key;
            }
        }
        return defaultKey;
    }
}
