// Stands in for MiniJSON: JSON text to and from plain objects (Dictionary<string,object>, List<object>, long, double, string, bool, null), handing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Gives null for null or malformed text.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return Read(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) list.Add(Read(x));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // Dictionaries become objects, other enumerables arrays, numbers and enums numbers; anything else is written as its ToString().
        public static string Serialize(object obj)
        {
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                Write(w, obj);
            }
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        private static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) { w.WriteNullValue(); return; }
            if (v is string s) { w.WriteStringValue(s); return; }
            if (v is bool b) { w.WriteBooleanValue(b); return; }
            if (v is char c) { w.WriteStringValue(c.ToString()); return; }
            if (v is IDictionary d)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry en in d)
                {
                    w.WritePropertyName(en.Key.ToString());
                    Write(w, en.Value);
                }
                w.WriteEndObject();
                return;
            }
            if (v is IEnumerable list)
            {
                w.WriteStartArray();
                foreach (object x in list) Write(w, x);
                w.WriteEndArray();
                return;
            }
            // An enum goes out as its number here, unlike MiniJSON, which writes an enum's name as
            // a string.
            if (v is Enum) v = Convert.ChangeType(v, Enum.GetUnderlyingType(v.GetType()));
            switch (v)
            {
                case float f: w.WriteNumberValue(f); return;
                case double db: w.WriteNumberValue(db); return;
                case decimal m: w.WriteNumberValue(m); return;
                case ulong ul: w.WriteNumberValue(ul); return;
                case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(v)); return;
            }
            w.WriteStringValue(v.ToString());
        }
    }
}
