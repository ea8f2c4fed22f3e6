// Stand-in for the MiniJSONV JSON helper, handed on to System.Text.Json: objects become Dictionary<string, object>, arrays List<object>, whole numbers long, other numbers double.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSONV
{
	public static class Json
	{
		/// <summary>The value read from the text, or null when the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return ToObject(document.RootElement);
			}
			catch (JsonException) { return null; }
		}

		/// <summary>Non-ASCII text is written as is, not escaped.</summary>
		public static string Serialize(object obj) { return JsonSerializer.Serialize(obj, _options); }

		static readonly JsonSerializerOptions _options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject()) dictionary[property.Name] = ToObject(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number:
					long whole;
					string raw = element.GetRawText();
					if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out whole)) return whole;
					return element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
