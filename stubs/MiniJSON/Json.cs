// Stand-in for ZenrezaMiniJSON: Json.Serialize / Json.Deserialize over System.Text.Json (objects, lists, long, double, string, bool).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ZenrezaMiniJSON {
    public static class Json {
        public static object Deserialize(string json) {
            if (json == null) {
                return null;
            }
            try {
                using (JsonDocument doc = JsonDocument.Parse(json)) {
                    return read(doc.RootElement);
                }
            } catch (JsonException) {
                return null;
            }
        }

        static object read(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) {
                        dic[p.Name] = read(p.Value);
                    }
                    return dic;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) {
                        list.Add(read(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj) {
            MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
                write(writer, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void write(Utf8JsonWriter w, object obj) {
            if (obj is string) {
                w.WriteStringValue((string)obj);
            } else if (obj is bool) {
                w.WriteBooleanValue((bool)obj);
            } else if (obj is IDictionary) {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)obj) {
                    w.WritePropertyName(entry.Key.ToString());
                    write(w, entry.Value);
                }
                w.WriteEndObject();
            } else if (obj is IList) {
                w.WriteStartArray();
                foreach (object item in (IList)obj) {
                    write(w, item);
                }
                w.WriteEndArray();
            } else if (obj is double) {
                w.WriteNumberValue((double)obj);
            } else {
                // Null gives 0 and a float is rounded to a whole number here, while MiniJSON
                // writes null and keeps a float's fraction.
                w.WriteNumberValue(Convert.ToInt64(obj));
            }
        }
    }
}
