// Stand-in for the MiniJSON plug-in (MiniJSON.Json): the game's JSON reader and writer, handed on to
// System.Text.Json. Values come back as MiniJSON gives them: objects as Dictionary<string, object>,
// arrays as List<object>, whole numbers as long, other numbers as double, then bool, string, null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		/// <summary>
		/// Parses JSON text. Text that is null, empty or not JSON gives null.
		/// </summary>
		public static object Deserialize(string json) {
			if (string.IsNullOrEmpty(json)) {
				return null;
			}
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return ToValue(doc.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		/// <summary>
		/// Writes a value as JSON text: dictionaries as objects, other collections as arrays,
		/// numbers, bool, null and strings as such, and anything else by its ToString().
		/// </summary>
		public static string Serialize(object obj) {
			JsonWriterOptions options = new JsonWriterOptions();
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			using (MemoryStream stream = new MemoryStream()) {
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options)) {
					WriteValue(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static object ToValue(JsonElement element) {
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject()) {
					dict[property.Name] = ToValue(property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray()) {
					list.Add(ToValue(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				string raw = element.GetRawText();
				long whole;
				if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole)) {
					return whole;
				}
				return double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		static void WriteValue(Utf8JsonWriter writer, object value) {
			if (value == null) {
				writer.WriteNullValue();
			} else if (value is string) {
				writer.WriteStringValue((string)value);
			} else if (value is bool) {
				writer.WriteBooleanValue((bool)value);
			} else if (value is char) {
				writer.WriteStringValue(value.ToString());
			} else if (value is IDictionary) {
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value) {
					writer.WritePropertyName(entry.Key.ToString());
					WriteValue(writer, entry.Value);
				}
				writer.WriteEndObject();
			} else if (value is IEnumerable) {
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value) {
					WriteValue(writer, item);
				}
				writer.WriteEndArray();
			} else if (value is int || value is long || value is short || value is sbyte || value is byte || value is uint || value is ushort) {
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			} else if (value is ulong) {
				writer.WriteNumberValue((ulong)value);
			} else if (value is float) {
				writer.WriteNumberValue(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
			} else if (value is double && (double.IsNaN((double)value) || double.IsInfinity((double)value))) {
				writer.WriteStringValue(((double)value).ToString(CultureInfo.InvariantCulture));
			} else if (value is double) {
				writer.WriteNumberValue((double)value);
			} else if (value is decimal) {
				writer.WriteNumberValue((decimal)value);
			} else {
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
