/*
 * Holds an array of settings pairs and converts it to and from text: block XML for upload, a
 * joined URL-encoded form, and parsing from XML. Equality ignores the order of pairs, and == and
 * != use the same comparison.
 */
using System;
using System.Linq;
using System.Xml;

public class SettingPairSet {
	public SettingPair[] Pairs { get; private set; } = new SettingPair[] { };

	public SettingPairSet() { }

	public SettingPairSet(SettingPair[] pairs) {
		Pairs = pairs;
	}

	public string ToBlockText() {
		return ResourceLoader.LookupString(71612) + string.Join("", Pairs.Select(x => x.ToXmlString()).ToArray()) + ResourceLoader.LookupString(71574);
	}

	public string ToJoinedText() {
		return String.Join(ResourceLoader.LookupString(68349), Pairs.Select(x => x.FormatPair()));
	}

	public static SettingPairSet FromXml(string xml) {
		// Null or empty input logs a warning and yields an empty set instead of failing.
		if (string.IsNullOrEmpty(xml)) {
			LogWriter.LogWarning(ResourceLoader.LookupString(68322));
			return new SettingPairSet();
		}

		try {
			// Every child of the named root element becomes a pair. Any exception, such as a
			// malformed entry, makes the whole result empty rather than partial.
			var pairs = XmlLoader.Parse(xml)[ResourceLoader.LookupString(68278)].ChildNodes.Cast<XmlNode>().Select(x => SettingPair.FromXmlNode(x)).ToArray();
			return new SettingPairSet(pairs);
		}
		catch (Exception ex) {
			LogWriter.LogWarning(ResourceLoader.LookupString(68262) + ex.Message);
			return new SettingPairSet();
		}
	}

	public override bool Equals(object obj) {
		if (obj == null) return false;
		if (ReferenceEquals(this, obj)) return true;
		if (obj.GetType() != this.GetType()) return false;
		return IsEqual(obj as SettingPairSet);
	}

	public bool IsEqualTo(SettingPairSet _set) {
		if (((object)_set) == null) return false;
		if (ReferenceEquals(this, _set)) return true;
		return IsEqual(_set);
	}

	protected virtual bool IsEqual(SettingPairSet _set) {
		// Order does not matter: [A, B] equals [B, A] because the counts match and each pair is
		// found in the other set.
		if (Pairs.Count() != _set.Pairs.Count()) return false;
		return Pairs.All(pair => _set.Pairs.Contains(pair));
	}

	public override int GetHashCode() {
		// Summing the hashes does not depend on order, which matches the order-insensitive
		// comparison.
		return Pairs.Sum(pair => pair.GetHashCode());
	}

	public static bool operator ==(SettingPairSet _set1, SettingPairSet _set2) {
		if (((object)_set1) != null) return _set1.IsEqualTo(_set2);
		else return ((object)_set2) == null;
	}

	public static bool operator !=(SettingPairSet _set1, SettingPairSet _set2) {
		return !(_set1 == _set2);
	}
}
