// Stand-in for MiniJSON's MiniJSON.Json (library stand-in over System.Text.Json, see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    /// <summary>JSON text to and from plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;,
    /// long (integral numbers), double (other numbers), string, bool and null.</summary>
    public static class Json
    {
        /// <summary>The object tree of the text, or null when the text is null or not valid JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>JSON text of dictionaries, lists, strings, numbers, bools and null; other objects are
        /// written as the string of their ToString().</summary>
        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object obj)
        {
            if (obj == null) { w.WriteNullValue(); return; }
            if (obj is string s) { w.WriteStringValue(s); return; }
            if (obj is bool b) { w.WriteBooleanValue(b); return; }
            if (obj is char c) { w.WriteStringValue(c.ToString()); return; }
            if (obj is IDictionary dict)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
                return;
            }
            // This turns any IEnumerable, such as a HashSet, into an array, while MiniJSON makes
            // arrays only of IList values and writes other objects as the string of their
            // ToString().
            if (obj is IEnumerable items)
            {
                w.WriteStartArray();
                foreach (var item in items) Write(w, item);
                w.WriteEndArray();
                return;
            }
            if (obj is float f) { w.WriteNumberValue(f); return; }
            if (obj is double d) { w.WriteNumberValue(d); return; }
            if (obj is decimal m) { w.WriteNumberValue(m); return; }
            if (obj is ulong u) { w.WriteNumberValue(u); return; }
            if (obj is sbyte || obj is byte || obj is short || obj is ushort || obj is int || obj is uint || obj is long)
            {
                w.WriteNumberValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
                return;
            }
            w.WriteStringValue(obj.ToString());
        }
    }
}
