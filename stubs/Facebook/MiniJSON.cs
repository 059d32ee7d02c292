// Stand-in for MiniJSON, the small JSON reader and writer shipped inside the Facebook SDK. Reading
// and writing are done by System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON {
	public static class Json {
		/// <summary>
		/// Text to Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or
		/// null. Invalid text gives null.
		/// </summary>
		public static object Deserialize(string json) {
			if (json == null) {
				return null;
			}
			try {
				using (JsonDocument document = JsonDocument.Parse(json)) {
					return Read(document.RootElement);
				}
			}
			catch (JsonException) {
				return null;
			}
		}

		static object Read(JsonElement element) {
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject()) {
					dictionary[property.Name] = Read(property.Value);
				}
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray()) {
					list.Add(Read(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long whole;
				if (element.TryGetInt64(out whole)) {
					return whole;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		/// <summary>Dictionaries, lists, strings, numbers, bools and null to JSON text.</summary>
		public static string Serialize(object value) {
			using (MemoryStream stream = new MemoryStream()) {
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream)) {
					Write(writer, value);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter writer, object value) {
			if (value == null) {
				writer.WriteNullValue();
			}
			else if (value is string) {
				writer.WriteStringValue((string)value);
			}
			else if (value is bool) {
				writer.WriteBooleanValue((bool)value);
			}
			else if (value is IDictionary) {
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value) {
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IEnumerable) {
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value) {
					Write(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (value is float || value is double) {
				// A float is widened first, so 0.1f prints as 0.10000000149011612, unlike
				// MiniJSON, which prints a float's own round-trip form.
				writer.WriteNumberValue(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
			}
			else if (value is int || value is long) {
				writer.WriteNumberValue(System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else {
				// Other numbers, such as uint, short, byte or decimal, come out as quoted strings,
				// unlike MiniJSON, which writes them as numbers.
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
