/*
 * Holds logging options and stores them as Base64-encoded UTF-8 JSON written by a custom
 * converter. ToEncodedString serializes through the converter named in the attribute, and
 * Deserialize reverses those steps or returns defaults for null or empty input. The reader starts
 * from a default instance and overrides only the properties it finds, so absent keys keep their
 * defaults.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using cylelin.lib;

[JsonConverter(typeof(LogSettings.LogSettingsJsonConverter))]
internal sealed class LogSettings
{
	public bool IsVerbose
	{
		get
		{
			return this.Verbosity == LogVerbosity.Verbose;
		}
	}

	public bool IsBrief
	{
		get
		{
			return this.Verbosity == LogVerbosity.Brief;
		}
	}

	public bool IsWarningsAndErrors
	{
		get
		{
			return this.Verbosity == LogVerbosity.WarningsAndErrors;
		}
	}

	public string ToEncodedString()
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
	}

	public static LogSettings Deserialize(string s)
	{
		string text = s;
		if (!string.IsNullOrEmpty(text))
		{
			// Invalid Base64 throws FormatException here, and nothing catches it.
			text = Encoding.UTF8.GetString(Convert.FromBase64String(text));
			return JsonConvert.DeserializeObject<LogSettings>(text);
		}
		return new LogSettings();
	}

	/// <summary>
	/// Defaults are brief verbosity, file logging on, cleanup on and thirty days of retention.
	/// </summary>
	public LogVerbosity Verbosity = LogVerbosity.Brief;

	public bool FileLogEnabled = true;

	public bool CleanupEnabled = true;

	public int RetentionDays = 30;

	private class LogSettingsJsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			LogSettings settings = (LogSettings)value;
			writer.WriteStartObject();
			writer.WritePropertyName(ResourceLoader.LookupString(37497));
			// Verbosity is written as its integer value, not its name.
			serializer.Serialize(writer, (int)settings.Verbosity);
			writer.WritePropertyName(ResourceLoader.LookupString(37463));
			serializer.Serialize(writer, settings.FileLogEnabled);
			writer.WritePropertyName(ResourceLoader.LookupString(37459));
			serializer.Serialize(writer, settings.CleanupEnabled);
			writer.WritePropertyName(ResourceLoader.LookupString(37479));
			serializer.Serialize(writer, settings.RetentionDays);
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object value, JsonSerializer serializer)
		{
			JObject jobject = JObject.Load(reader);
			// Starting from defaults means a missing key leaves its field unchanged; an object
			// holding only the verbosity key still yields RetentionDays 30.
			LogSettings settings = new LogSettings();
			JToken jtoken;
			if (jobject.TryGetValue(ResourceLoader.LookupString(37445), out jtoken))
			{
				// The explicit JToken casts throw if a value has an incompatible JSON type.
				settings.Verbosity = (LogVerbosity)((int)jtoken);
			}
			if (jobject.TryGetValue(ResourceLoader.LookupString(37452), out jtoken))
			{
				settings.FileLogEnabled = (bool)jtoken;
			}
			if (jobject.TryGetValue(ResourceLoader.LookupString(37448), out jtoken))
			{
				settings.CleanupEnabled = (bool)jtoken;
			}
			if (jobject.TryGetValue(ResourceLoader.LookupString(37428), out jtoken))
			{
				settings.RetentionDays = (int)jtoken;
			}
			return settings;
		}

		public override bool CanConvert(Type objectType)
		{
			return typeof(LogSettings).IsAssignableFrom(objectType);
		}
	}
}
