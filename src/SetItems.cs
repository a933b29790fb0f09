/*
 * Defines a key/value settings entry with its XML element names, XML parsing and URL-encoded text
 * form. It also defines a cache item that stores one entry as Base64 of its UTF-8 XML and restores
 * it the same way.
 */
using System;
using System.Text;
using System.Xml;

public class SettingPair : EntryKind {
	public enum PairPart {
		Key = 0,
		Value = 1,
	}

	protected override string SerializationRootNode {
		get {
			return ResourceLoader.LookupString(71594);
		}
	}

	protected override string SerializationKeyNode {
		get {
			return ResourceLoader.LookupString(71554);
		}
	}

	protected override string SerializationValueNode {
		get {
			return ResourceLoader.LookupString(71566);
		}
	}

	public string FormatPair() {
		// Both sides are URL-encoded before they are joined with the looked-up separator.
		return StringUtil.UrlEncode(Key) + ResourceLoader.LookupString(71560) + StringUtil.UrlEncode(Value);
	}

	public static SettingPair ParseXmlString(string xml) {
		return FromXmlNode(XmlLoader.Parse(xml).DocumentElement);
	}

	public static SettingPair FromXmlNode(XmlNode xml) {
		SettingPair res = new SettingPair();
		// Each child's text is trimmed, so whitespace around a key or value in the XML is dropped.
		string key = xml[ResourceLoader.LookupString(71286)].InnerText;
		res.Key = key == null ? null : key.Trim();
		string value = xml[ResourceLoader.LookupString(71282)].InnerText;
		res.Value = value == null ? null : value.Trim();
		return res;
	}
}

sealed class EncodedSettingPair : CacheItem {
	public override int ValueType { get { return 1; } }


	protected override string Serialize() {
		// The pair is stored as Base64 of its UTF-8 XML, so Deserialize must reverse both steps in
		// the opposite order.
		return Convert.ToBase64String(new UTF8Encoding().GetBytes(Pair.ToXmlString()));
	}

	protected override void Deserialize(string str) {
		Pair = SettingPair.ParseXmlString(new UTF8Encoding().GetString(Convert.FromBase64String(str)));
	}

	public override string Label {
		get { return Pair.Title; }
	}


	/// <summary>
	/// Starts as an empty pair, so Label and Serialize have an object before any Deserialize.
	/// </summary>
	public SettingPair Pair = new SettingPair();
}
