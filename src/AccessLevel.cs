using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

/// <summary>
/// A storage class or canned access list value, sent by Name. The negative indexes are the
/// selector states that have no text of their own on the wire.
/// </summary>
internal sealed class AccessLevel : IEquatable<AccessLevel>
{
    private static readonly List<AccessLevel> known = new List<AccessLevel>();

    public static readonly AccessLevel None = new AccessLevel(-1, nameof(None));
    public static readonly AccessLevel Unchanged = new AccessLevel(-2, nameof(Unchanged));
    public static readonly AccessLevel Mixed = new AccessLevel(-3, nameof(Mixed));

    public static readonly AccessLevel Standard = Known(StorageClass.STANDARD);
    public static readonly AccessLevel StandardIA = Known(StorageClass.STANDARD_IA);
    public static readonly AccessLevel Glacier = Known(StorageClass.GLACIER);

    public static readonly AccessLevel Default = new AccessLevel(100, nameof(Default));
    public static readonly AccessLevel Private = new AccessLevel(101, nameof(Private));
    public static readonly AccessLevel PublicRead = new AccessLevel(102, nameof(PublicRead));
    public static readonly AccessLevel PublicReadWrite = new AccessLevel(103, nameof(PublicReadWrite));
    public static readonly AccessLevel AuthenticatedRead = new AccessLevel(104, nameof(AuthenticatedRead));
    public static readonly AccessLevel BucketOwnerRead = new AccessLevel(105, nameof(BucketOwnerRead));
    public static readonly AccessLevel BucketOwnerFullControl = new AccessLevel(106, nameof(BucketOwnerFullControl));
    public static readonly AccessLevel LogDeliveryWrite = new AccessLevel(107, nameof(LogDeliveryWrite));
    public static readonly AccessLevel AwsExecRead = new AccessLevel(108, nameof(AwsExecRead));

    public readonly int Index;

    public readonly string Name;

    static AccessLevel()
    {
        foreach (StorageClass value in Enum.GetValues(typeof(StorageClass)))
        {
            Known(value);
        }
    }

    private AccessLevel(int index, string name)
    {
        Index = index;
        Name = name;
        lock (known)
        {
            if (index >= 0 && !known.Any(level => level.Index == index))
            {
                known.Add(this);
            }
        }
    }

    private static AccessLevel Known(StorageClass value)
    {
        lock (known)
        {
            return known.FirstOrDefault(level => level.Index == (int)value) ?? new AccessLevel((int)value, value.ToString());
        }
    }

    public static AccessLevel[] All
    {
        get
        {
            lock (known)
            {
                return known.ToArray();
            }
        }
    }

    /// <summary>
    /// A name that is not known keeps its text with a negative index.
    /// </summary>
    public static AccessLevel Parse(string text)
    {
        lock (known)
        {
            return known.FirstOrDefault(level => string.Equals(level.Name, text, StringComparison.OrdinalIgnoreCase)) ?? new AccessLevel(-1, text);
        }
    }

    public static AccessLevel FromIndex(int index)
    {
        lock (known)
        {
            return known.FirstOrDefault(level => level.Index == index) ?? new AccessLevel(index, index.ToString());
        }
    }

    public bool Equals(AccessLevel other)
    {
        return (object)other != null && Index == other.Index && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as AccessLevel);
    }

    public override int GetHashCode()
    {
        return Index;
    }

    public static bool operator ==(AccessLevel left, AccessLevel right)
    {
        return (object)left == null ? (object)right == null : left.Equals(right);
    }

    public static bool operator !=(AccessLevel left, AccessLevel right)
    {
        return !(left == right);
    }

    public override string ToString()
    {
        return Name;
    }
}
