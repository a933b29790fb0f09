using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

[JsonConverter(typeof(FlagConverter))]
internal sealed class FlagState
{
    public bool isFirst = false;

    public bool isSecond = false;

    public HashValue info = HashValue.Empty;

    public long timestamp = -1L;

    public int level;

    /// <summary>
    /// True when either flag is set.
    /// </summary>
    public bool hasAny
    {
        get
        {
            return this.isFirst || this.isSecond;
        }
    }

    /// <summary>
    /// Despite its name, this is true only when both flags are set.
    /// </summary>
    public bool onlySecond
    {
        get
        {
            return this.isFirst && this.isSecond;
        }
    }

    /// <summary>
    /// Writes the fields in a fixed order that Parse reads back by position. The hash text takes
    /// the third slot, and the algorithm comes last.
    /// </summary>
    public string Format()
    {
        return string.Concat(new string[]{
            string.Format(ResourceLoader.LookupString(48940), ByteBoolConverter.Instance[this.isFirst]), 
            string.Format(ResourceLoader.LookupString(48940), ByteBoolConverter.Instance[this.isSecond]), 
            this.info.HexString, 
            ResourceLoader.LookupString(49095), 
            string.Format(ResourceLoader.LookupString(48940), this.timestamp), 
            string.Format(ResourceLoader.LookupString(48940), this.level), 
            string.Format(ResourceLoader.LookupString(48678), this.info.Algorithm)
        });
    }

    /// <summary>
    /// Fields are positional and each is optional. Input with fewer parts keeps the defaults: false
    /// flags, an empty hash, timestamp -1 and level 0. A part that is not a number throws
    /// FormatException.
    /// </summary>
    public static FlagState Parse(string a)
    {
        var result = new FlagState();
        string[] array;
        if ((array = StringExtensions.SplitByString(a, ResourceLoader.LookupString(48668))).Length != 0)
        {
            result.isFirst = ByteBoolConverter.Instance[byte.Parse(array[0])];
        }
        if (array.Length > 1)
        {
            result.isSecond = ByteBoolConverter.Instance[byte.Parse(array[1])];
        }
        if (array.Length > 2)
        {
            // The hash is read with algorithm -1. A sixth part may replace it, and if none does it
            // is normalized below.
            result.info = HashValue.FromHex(-1, array[2]);
        }
        if (array.Length > 3)
        {
            result.timestamp = long.Parse(array[3]);
        }
        if (array.Length > 4)
        {
            result.level = int.Parse(array[4]);
        }
        if (array.Length > 5)
        {
            result.info.Algorithm = int.Parse(array[5]);
        }
        if (-1 == result.info.Algorithm)
        {
            RecordConverter.Normalize(result.info);
        }
        return result;
    }

    private class FlagConverter : JsonConverter
    {
        /// <summary>
        /// Only set values are written. False flags, an empty hash and a negative timestamp are
        /// left out, and level is never written. ReadJson restores the defaults for missing
        /// properties.
        /// </summary>
        public override void WriteJson(JsonWriter a, object b, JsonSerializer c)
        {
            var v = (FlagState)b;
            a.WriteStartObject();
            if (v.isFirst)
            {
                a.WritePropertyName(ResourceLoader.LookupString(48871));
                c.Serialize(a, v.isFirst);
            }
            if (v.isSecond)
            {
                a.WritePropertyName(ResourceLoader.LookupString(48849));
                c.Serialize(a, v.isSecond);
            }
            if (!v.info.IsEmpty())
            {
                a.WritePropertyName(ResourceLoader.LookupString(48863));
                RecordConverter.WriteJson(a, c, v.info);
            }
            if (v.timestamp >= 0L)
            {
                a.WritePropertyName(ResourceLoader.LookupString(48821));
                c.Serialize(a, v.timestamp);
            }
            a.WriteEndObject();
        }

        /// <summary>
        /// Property names are looked up with their own resource ids, so they must match the names
        /// WriteJson writes. Level is always left at 0.
        /// </summary>
        public override object ReadJson(JsonReader a, Type b, object c, JsonSerializer d)
        {
            var jObject = JObject.Load(a);
            var state = new FlagState();
            JToken jToken;
            if (jObject.TryGetValue(ResourceLoader.LookupString(48778), out jToken))
            {
                state.isFirst = jToken.ToObject<bool>();
            }
            if (jObject.TryGetValue(ResourceLoader.LookupString(48617), out jToken))
            {
                state.isSecond = jToken.ToObject<bool>();
            }
            if (jObject.TryGetValue(ResourceLoader.LookupString(43943), out jToken))
            {
                state.info = RecordConverter.ReadRecord(jToken);
            }
            if (jObject.TryGetValue(ResourceLoader.LookupString(43925), out jToken))
            {
                state.timestamp = jToken.ToObject<long>();
            }
            return state;
        }

        public override bool CanConvert(Type a)
        {
            return typeof(FlagState).IsAssignableFrom(a);
        }
    }
}
