// Stand-in for MiniJSON (Json.Deserialize / Json.Serialize), handing on to System.Text.Json: objects become
// Dictionary<string, object>, arrays List<object>, whole numbers long, other numbers double.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Reads the first JSON value; what follows it is ignored. Bad JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			Utf8JsonReader reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(json), new JsonReaderOptions { AllowMultipleValues = true });
			try
			{
				using (JsonDocument doc = JsonDocument.ParseValue(ref reader)) return ToObject(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType());
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long whole;
					if (e.TryGetInt64(out whole)) return whole;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
