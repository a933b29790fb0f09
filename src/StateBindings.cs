using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal static class StateBindings
{
	public static WorkerPool FirstState;

	public static WorkerPool SecondState;

	public static WorkerPool ThirdState;

	public static WorkerPool FourthState;

	public static WorkerPool FifthState;

	public static EventHandler<EntryEventArgs> MessageReceived;

	private static WorkerPool[] allPools;

	static StateBindings()
	{
		// The pools must exist before the forwarder is attached to each one. The static
		// constructor runs once, so each handler is attached only once.
		CreatePools();
		EnumerableExtensions.ForEach<WorkerPool>(allPools, delegate(WorkerPool pool)
		{
			// Job completions from every pool are passed on to MessageReceived with the original
			// sender.
			pool.ItemCompleted = (ChangeDelegate)Delegate.Combine(pool.ItemCompleted, new ChangeDelegate(ForwardMessage));
		});
	}

	public static void OnMessage(JobBase job)
	{
		// The handler is copied to a local first, so a subscriber removed on another thread
		// between the null check and the call does not cause a null dereference.
		EventHandler<EntryEventArgs> obj = MessageReceived;
		if (obj == null)
		{
			return;
		}
		obj(new object(), new EntryEventArgs(job));
	}

	private static void CreatePools()
	{
		FirstState = new WorkerPool(AppSettings.Instance.WorkerMin);
		AppSettings.Instance.WorkerMinSetting.Changed += UpdateFirstState;
		// The second and fourth pools are both sized from the IO thread setting, and each has its
		// own change handler.
		SecondState = new WorkerPool(AppSettings.Instance.IoThreads);
		AppSettings.Instance.IoThreadSetting.Changed += UpdateSecondState;
		ThirdState = new WorkerPool(AppSettings.Instance.WorkerMax);
		AppSettings.Instance.WorkerMaxSetting.Changed += UpdateThirdState;
		FourthState = new WorkerPool(AppSettings.Instance.IoThreads);
		AppSettings.Instance.IoThreadSetting.Changed += UpdateFourthState;
		// The fifth pool has a fixed size of 2 and is not tied to any setting.
		FifthState = new WorkerPool(2);
		allPools = new WorkerPool[5] { FirstState, SecondState, ThirdState, FourthState, FifthState };
	}

	private static void ForwardMessage(object sender, EntryEventArgs e)
	{
		EventHandler<EntryEventArgs> obj = MessageReceived;
		if (obj == null)
		{
			return;
		}
		obj(sender, e);
	}

	private static void UpdateFirstState(object sender, EventArgs e)
	{
		FirstState.MaxThreads = AppSettings.Instance.WorkerMin;
	}

	private static void UpdateSecondState(object sender, EventArgs e)
	{
		SecondState.MaxThreads = AppSettings.Instance.IoThreads;
	}

	private static void UpdateThirdState(object sender, EventArgs e)
	{
		ThirdState.MaxThreads = AppSettings.Instance.WorkerMax;
	}

	private static void UpdateFourthState(object sender, EventArgs e)
	{
		FourthState.MaxThreads = AppSettings.Instance.IoThreads;
	}
}
internal static class RecordConverter
{
	public static void Normalize(this HashValue hash)
	{
		// Both checks run in order, so when the hex length fits both 99 and 4, the later check
		// wins and the algorithm ends up as 4.
		if (HashValue.FromHex(99, hash.HexString).HasValidLength)
		{
			hash.Algorithm = 99;
		}
		if (HashValue.FromHex(4, hash.HexString).HasValidLength)
		{
			hash.Algorithm = 4;
		}
	}

	public static void WriteJson(JsonWriter writer, JsonSerializer serializer, HashValue hash)
	{
		if (hash == null)
		{
			writer.WriteNull();
			return;
		}
		writer.WriteStartObject();
		writer.WritePropertyName(ResourceLoader.LookupString(34906));
		serializer.Serialize(writer, hash.Algorithm);
		writer.WritePropertyName(ResourceLoader.LookupString(34916));
		serializer.Serialize(writer, hash.Bytes);
		writer.WriteEndObject();
	}

	public static HashValue ReadRecord(JToken token)
	{
		if (token == null || JTokenType.Null == token.Type)
		{
			return null;
		}
		// A token that is neither null nor an object fails this cast with InvalidCastException.
		JObject jObject = (JObject)token;
		HashValue hashValue = new HashValue();
		// Two property names are accepted for each field, the first taking precedence. When
		// neither is present, ToObject is called on null and throws.
		hashValue.Algorithm = (jObject[ResourceLoader.LookupString(34904)] ?? jObject[ResourceLoader.LookupString(34884)]).ToObject<int>();
		hashValue.Bytes = (jObject[ResourceLoader.LookupString(34881)] ?? jObject[ResourceLoader.LookupString(34285)]).ToObject<byte[]>();
		return hashValue;
	}
}
internal static class RecordParser
{
	private static readonly Dictionary<string, int> PrimaryCodes = new Dictionary<string, int>
	{
		{ ResourceLoader.LookupString(48973), 0 },
		{ ResourceLoader.LookupString(48937), 1 },
		{ ResourceLoader.LookupString(48908), 2 },
		{ ResourceLoader.LookupString(49134), 3 },
		{ ResourceLoader.LookupString(49093), 4 },
		{ ResourceLoader.LookupString(49080), 4 },
		{ ResourceLoader.LookupString(49046), 99 }
	};

	private static readonly Dictionary<string, int> SecondaryCodes = new Dictionary<string, int>
	{
		{ ResourceLoader.LookupString(49026), 0 },
		{ ResourceLoader.LookupString(48674), 1 },
		{ ResourceLoader.LookupString(48654), 2 },
		{ ResourceLoader.LookupString(48869), 3 },
		{ ResourceLoader.LookupString(48861), 4 }
	};

	public static KeyValuePair<string, string> FindPrimaryEntry(HashValue hash)
	{
		// Throws InvalidOperationException when the algorithm has no entry. Codes 4 and 99 each
		// have a name, and for 4 the name that comes first in the table is the one returned.
		KeyValuePair<string, int> keyValuePair = PrimaryCodes.First((KeyValuePair<string, int> entry) => hash.Algorithm == entry.Value);
		return new KeyValuePair<string, string>(keyValuePair.Key, hash.HexString);
	}

	public static KeyValuePair<string, string> FindSecondaryEntry(HashValue hash)
	{
		KeyValuePair<string, int> keyValuePair = SecondaryCodes.First((KeyValuePair<string, int> entry) => hash.Algorithm == entry.Value);
		// First throws when no code matches, so this default comparison only guards a match whose
		// key is null and whose value is 0.
		if (!keyValuePair.Equals(default(KeyValuePair<string, int>)))
		{
			return new KeyValuePair<string, string>(keyValuePair.Key, hash.Base64String);
		}
		return new KeyValuePair<string, string>(string.Empty, string.Empty);
	}

	public static HashValue CreateRecord(Dictionary<string, string> values)
	{
		try
		{
			// Primary codes are tried first, in table order, and the first key present wins. Later
			// sources are read only when no primary key exists.
			foreach (KeyValuePair<string, int> item in PrimaryCodes)
			{
				if (values.ContainsKeyIgnoreCase(item.Key))
				{
					return HashValue.FromHex(item.Value, values.GetValueIgnoreCase(item.Key));
				}
			}
			// Secondary base64 codes count only when this header is present and holds exactly this
			// value. Otherwise the secondary keys are ignored.
			if (values.ContainsKeyIgnoreCase(ResourceLoader.LookupString(33868)) && ResourceLoader.LookupString(33848) == values.GetValueIgnoreCase(ResourceLoader.LookupString(33868)))
			{
				foreach (KeyValuePair<string, int> item2 in SecondaryCodes)
				{
					if (values.ContainsKeyIgnoreCase(item2.Key))
					{
						return HashValue.FromBase64(item2.Value, values.GetValueIgnoreCase(item2.Key));
					}
				}
			}
			if (values.ContainsKeyIgnoreCase(ResourceLoader.LookupString(33833)))
			{
				if (values.ContainsKeyIgnoreCase(ResourceLoader.LookupString(32944)))
				{
					return HashValue.Empty;
				}
				// Surrounding double quotes are trimmed before the length check. A value that does
				// not fit code 99, and a response that also carries the header checked just above,
				// both give HashValue.Empty instead of a hash.
				string text = values.GetValueIgnoreCase(ResourceLoader.LookupString(33833))?.Trim('"');
				if (!HashValue.FromHex(99, text).HasValidLength)
				{
					return HashValue.Empty;
				}
				return HashValue.FromHex(99, text);
			}
		}
		catch (Exception ex)
		{
			LogWriter.LogWarning(string.Format(ResourceLoader.LookupString(32912), ex));
		}
		return HashValue.Empty;
	}
}
internal sealed class ModeLookup : CaseAwareMap<int>
{
	private static readonly Lazy<ModeLookup> lazyInstance = new Lazy<ModeLookup>(() => new ModeLookup());

	public static ModeLookup Instance => lazyInstance.Value;

	/// <summary>
	/// Codes missing from the map fall back to -1.
	/// </summary>
	private ModeLookup()
		: base(new Dictionary<int, string>
		{
			[0] = ResourceLoader.LookupString(34891),
			[1] = ResourceLoader.LookupString(34821)
		}, -1, null)
	{
	}
}
internal sealed class KindLookup : CaseAwareMap<int>
{
	private static readonly Lazy<KindLookup> lazyInstance = new Lazy<KindLookup>(() => new KindLookup());

	public KindLookup()
		: base(new Dictionary<int, string>
		{
			[0] = ResourceLoader.LookupString(35037),
			[1] = ResourceLoader.LookupString(35010)
		}, -1, null)
	{
	}
}
internal sealed class LevelLookup : CaseAwareMap<int>
{
	private static readonly Lazy<LevelLookup> lazyInstance = new Lazy<LevelLookup>(() => new LevelLookup());

	public static LevelLookup Instance => lazyInstance.Value;

	private LevelLookup()
		: base(new Dictionary<int, string>
		{
			[0] = ResourceLoader.LookupString(35021),
			[1] = ResourceLoader.LookupString(34407),
			[2] = ResourceLoader.LookupString(34321),
			[3] = ResourceLoader.LookupString(34533)
		}, -1, null)
	{
	}
}
internal sealed class ResultLookup2 : CaseAwareMap<int>
{
	private static readonly Lazy<ResultLookup2> lazyInstance = new Lazy<ResultLookup2>(() => new ResultLookup2());

	public ResultLookup2()
		: base(new Dictionary<int, string>
		{
			[0] = ResourceLoader.LookupString(34978),
			[1] = ResourceLoader.LookupString(34676),
			[2] = ResourceLoader.LookupString(34710),
			[3] = ResourceLoader.LookupString(34699)
		}, -1, null)
	{
	}
}
internal sealed class ConditionSet
{
	public Endpoint Target = new Endpoint();

	public Condition[] Conditions = new Condition[0];

	public bool TryValidate(out HttpHeader header)
	{
		header = new HttpHeader();
		Condition[] array = Conditions ?? new Condition[0];
		// Conditions with a null entry or a null Target are dropped before counting, so they do
		// not affect the exact-count checks.
		Condition[] array2 = array.Where((Condition c) => null != c && null != c.Target).ToArray();
		bool hasTargetKind = array2.Where(MatchesTargetKind).Any();
		// The single `&` evaluates both sides. Exactly one usable condition that targets this
		// endpoint with kind 4 selects the first header value.
		if (1 == array2.Length & hasTargetKind)
		{
			header = new HttpHeader(ResourceLoader.LookupString(34474), ResourceLoader.LookupString(34448));
		}
		bool hasPrimaryKind = array2.Where((Condition c) => 2 == c.Target.Type && c.Kind == 0).Any();
		// Exactly two conditions, one of kind 4 on this endpoint and one of type 2 with kind 0,
		// override the header chosen above with the second value.
		if (2 == array2.Length & hasTargetKind & hasPrimaryKind)
		{
			header = new HttpHeader(ResourceLoader.LookupString(34474), ResourceLoader.LookupString(34442));
		}
		// Returns true only when one of the two patterns matched. Otherwise the header stays empty
		// and this returns false.
		return !string.IsNullOrEmpty(header.Name) && !string.IsNullOrEmpty(header.Value);
	}

	public bool Matches(Endpoint endpoint)
	{
		return Target == endpoint;
	}

	public string BuildMessage()
	{
		string text3 = JoinKindNames(2);
		string text = JoinKindNames(1);
		string text2 = string.Empty;
		if (!string.IsNullOrEmpty(text3))
		{
			text2 = text2 + ResourceLoader.LookupString(34079) + text3;
		}
		// The separator is added after the type 2 part only when that part is not empty, so a
		// message holding only type 1 names does not start with a separator.
		if (!string.IsNullOrEmpty(text2))
		{
			text2 += ResourceLoader.LookupString(34051);
		}
		if (!string.IsNullOrEmpty(text))
		{
			text2 = text2 + ResourceLoader.LookupString(34294) + text;
		}
		return text2;
	}

	private string JoinKindNames(int type)
	{
		Condition[] array = Conditions ?? new Condition[0];
		IEnumerable<Condition> matching = array.Where((Condition c) => c?.Target?.Type == type);
		return string.Join(ResourceLoader.LookupString(33106), matching.Select((Condition c) => KindNames3.LowercaseValues[c.Kind]));
	}

	public string Describe()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(ResourceLoader.LookupString(33277));
		if (null != Target)
		{
			stringBuilder.Append(ResourceLoader.LookupString(33175));
			stringBuilder.AppendFormat(ResourceLoader.LookupString(45224), Target.Identifier);
			stringBuilder.Append(ResourceLoader.LookupString(45213));
		}
		stringBuilder.Append(ResourceLoader.LookupString(45184));
		Condition[] array = Conditions ?? new Condition[0];
		EnumerableExtensions.ForEach(array.Where((Condition c) => null != c), delegate(Condition c)
		{
			stringBuilder.Append(c.ToText());
		});
		stringBuilder.Append(ResourceLoader.LookupString(44901));
		stringBuilder.Append(ResourceLoader.LookupString(44983));
		return stringBuilder.ToString();
	}

	public static ConditionSet Parse(string xml)
	{
		XmlElement xmlElement = XmlLoader.Parse(xml).DocumentElement;
		return new ConditionSet
		{
			Target = ReadTarget(xmlElement),
			Conditions = ReadConditions(xmlElement)
		};
	}

	private static Endpoint ReadTarget(XmlNode node)
	{
		if (node[ResourceLoader.LookupString(43347)] == null)
		{
			return new Endpoint();
		}
		return Endpoint.FromXml(node[ResourceLoader.LookupString(43347)]);
	}

	private static Condition[] ReadConditions(XmlNode node)
	{
		if (node[ResourceLoader.LookupString(43318)] == null)
		{
			return new Condition[0];
		}
		IEnumerable<XmlNode> enumerable = node[ResourceLoader.LookupString(43318)].ChildNodes.Cast<XmlNode>();
		IEnumerable<XmlNode> source = enumerable.Where((XmlNode c) => ResourceLoader.LookupString(34432) == c.Name);
		// Only child nodes whose name equals this element name become conditions. Text, comments
		// and other elements are skipped.
		return source.Select((XmlNode c) => Condition.Read(c)).ToArray();
	}

	private bool MatchesTargetKind(Condition condition)
	{
		return Matches(condition.Target) && 4 == condition.Kind;
	}
}
internal sealed class Condition
{
	public Endpoint Target = new Endpoint();

	public int Kind = 5;

	public string ToText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(ResourceLoader.LookupString(34456));
		if (null != Target)
		{
			stringBuilder.Append(Target.ToText());
		}
		stringBuilder.AppendFormat(ResourceLoader.LookupString(34153), KindNames3.LowercaseValues[Kind]);
		stringBuilder.Append(ResourceLoader.LookupString(34120));
		return stringBuilder.ToString();
	}

	public static Condition Read(XmlNode node)
	{
		Condition condition = new Condition();
		// When a child element appears more than once, the last one wins. A condition with no kind
		// element keeps the default kind 5.
		foreach (XmlNode xmlNode in node.ChildNodes)
		{
			if (ResourceLoader.LookupString(34062) == xmlNode.LocalName)
			{
				condition.Target = Endpoint.FromXml(xmlNode);
			}
			if (ResourceLoader.LookupString(34278) == xmlNode.LocalName)
			{
				condition.Kind = KindNames3.LowercaseValues[xmlNode.InnerText];
			}
		}
		return condition;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return EqualsCore(obj as Condition);
	}

	public bool IsSameAs(Condition other)
	{
		if ((object)other == null)
		{
			return false;
		}
		if ((object)this == other)
		{
			return true;
		}
		return EqualsCore(other);
	}

	private bool EqualsCore(Condition other)
	{
		return Target == other.Target && Kind == other.Kind;
	}

	public override int GetHashCode()
	{
		// Starts from the 32-bit FNV offset basis times the FNV prime, folds in Kind, multiplies
		// again, then XORs the Target hash, with 0 for a null Target. Equal conditions have equal
		// Kind and an equal Target, so Equals and this hash stay consistent.
		int num = (unchecked(-2128831035 * 16777619) ^ Kind.GetHashCode()) * 16777619;
		return num ^ (((object)Target != null) ? Target.GetHashCode() : 0);
	}

	/// <summary>
	/// Null equals null. A non-null value never equals null.
	/// </summary>
	public static bool operator ==(Condition _set1, Condition _set2)
	{
		if ((object)_set1 != null)
		{
			return _set1.IsSameAs(_set2);
		}
		return (object)_set2 == null;
	}

	public static bool operator !=(Condition _set1, Condition _set2)
	{
		return !(_set1 == _set2);
	}
}
