// Stands in for LitJson's JsonData and JsonMapper.ToObject: a parsed JSON value (object, array, string,
// int, long, double or bool), read by index, by property name and by explicit casts as LitJson does
// (a cast to the wrong kind throws InvalidCastException, a missing property KeyNotFoundException).
// Parsing is handed on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace LitJson
{
	public class JsonData
	{
		private object mValue;   // string, int, long, double, bool, List<JsonData> or Dictionary<string, JsonData>

		private JsonData(object value)
		{
			mValue = value;
		}

		public bool IsArray { get { return mValue is List<JsonData>; } }

		public int Count
		{
			get
			{
				if (mValue is List<JsonData>) return ((List<JsonData>)mValue).Count;
				if (mValue is Dictionary<string, JsonData>) return ((Dictionary<string, JsonData>)mValue).Count;
				throw new InvalidOperationException("Instance of JsonData is not a collection");
			}
		}

		public JsonData this[int index]
		{
			get
			{
				if (!(mValue is List<JsonData>)) throw new InvalidOperationException("Instance of JsonData is not an array");
				return ((List<JsonData>)mValue)[index];
			}
		}

		public JsonData this[string prop_name]
		{
			get
			{
				if (!(mValue is Dictionary<string, JsonData>)) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
				return ((Dictionary<string, JsonData>)mValue)[prop_name];
			}
		}

		// a JSON null is held as a null JsonData
		public static explicit operator string(JsonData data)
		{
			if (data == null) return null;
			return As<string>(data);
		}

		public static explicit operator double(JsonData data) { return As<double>(data); }
		public static explicit operator int(JsonData data) { return As<int>(data); }
		public static explicit operator bool(JsonData data) { return As<bool>(data); }

		private static T As<T>(JsonData data)
		{
			if (data == null || !(data.mValue is T)) throw new InvalidCastException("Instance of JsonData doesn't hold a " + typeof(T).Name);
			return (T)data.mValue;
		}

		internal static JsonData From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, JsonData> obj = new Dictionary<string, JsonData>();
					foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = From(p.Value);
					return new JsonData(obj);
				case JsonValueKind.Array:
					List<JsonData> list = new List<JsonData>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(From(item));
					return new JsonData(list);
				case JsonValueKind.String:
					return new JsonData(e.GetString());
				case JsonValueKind.Number:
					string raw = e.GetRawText();
					int i;
					long l;
					if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0)
					{
						if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return new JsonData(i);
						if (long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return new JsonData(l);
					}
					return new JsonData(e.GetDouble());
				case JsonValueKind.True:
					return new JsonData(true);
				case JsonValueKind.False:
					return new JsonData(false);
				default:
					return null;
			}
		}
	}

	public class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			// Malformed JSON throws System.Text.Json's JsonException here, not LitJson's own
			// JsonException, so a catch of the LitJson type misses it.
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return JsonData.From(doc.RootElement);
			}
		}
	}
}
