/*
 * Value-equality key for cached entries, combining bucket, object key, signature version and a
 * nested header map.
 */
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

internal class CacheKey
{
    public string BucketName;
    public string ObjectKey;
    public Sig signatureVersion = Sig.V4;
    public Dictionary<AccessLevel, Dictionary<int, float>> headers = new Dictionary<AccessLevel, Dictionary<int, float>>();

    public override bool Equals(object obj)
    {
        if (null == obj)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return Equals(obj as CacheKey);
    }

    private bool Equals(CacheKey other)
    {
        // Header maps are compared pair by pair in enumeration order, so the same contents
        // enumerated in a different order count as unequal.
        return signatureVersion == other.signatureVersion
            && string.Equals(ObjectKey, other.ObjectKey)
            && string.Equals(BucketName, other.BucketName)
            && headers.SequenceEqual(other.headers);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // These are the FNV offset basis and prime, and unchecked lets the multiplications
            // wrap instead of throwing.
            int hash = (int)2166136261;
            hash = (hash * 16777619) ^ signatureVersion.GetHashCode();
            hash = (hash * 16777619) ^ (null != ObjectKey ? ObjectKey.GetHashCode() : 0);
            hash = (hash * 16777619) ^ (null != BucketName ? BucketName.GetHashCode() : 0);
            // Only the header count is hashed, which stays consistent with Equals because equal
            // header sequences have equal counts.
            hash = (hash * 16777619) ^ (null != headers ? headers.Count : 0);
            return hash;
        }
    }
}
