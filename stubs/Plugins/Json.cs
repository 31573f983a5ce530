// Stands in for the two MiniJSON copies the SDK packages ship (ANMiniJSON.Json from the Android
// native plugin package, MiniJSONV.Json from the Facebook package): JSON text <-> plain objects
// (Dictionary<string,object>, List<object>, string, long or double, bool, null). System.Text.Json
// does the parsing and writing. Also holds the loader for this folder's *.json data files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ANMiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) => StandInSupport.JsonCodec.Serialize(obj);
    }
}

namespace MiniJSONV
{
    public static class Json
    {
        public static object Deserialize(string json) => StandInSupport.JsonCodec.Deserialize(json);
    }
}

namespace StandInSupport
{
    internal static class JsonCodec
    {
        // Malformed text gives null, as a hand-written MiniJSON parser would.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using var doc = JsonDocument.Parse(json);
                return ToPlain(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object ToPlain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) d[p.Name] = ToPlain(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (var item in e.EnumerateArray()) l.Add(ToPlain(item));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static readonly JsonWriterOptions WriterOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Serialize(object obj)
        {
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, WriterOptions)) Write(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object o)
        {
            switch (o)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case char c: w.WriteStringValue(c.ToString()); break;
                case Enum en: w.WriteStringValue(en.ToString()); break;
                case float f: if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteNullValue(); break;
                case double db: if (double.IsFinite(db)) w.WriteNumberValue(db); else w.WriteNullValue(); break;
                case decimal m: w.WriteNumberValue(m); break;
                case ulong ul: w.WriteNumberValue(ul); break;
                case sbyte or byte or short or ushort or int or uint or long:
                    w.WriteNumberValue(Convert.ToInt64(o, CultureInfo.InvariantCulture)); break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry kv in dict)
                    {
                        w.WritePropertyName(Convert.ToString(kv.Key, CultureInfo.InvariantCulture));
                        Write(w, kv.Value);
                    }
                    w.WriteEndObject();
                    break;
                // Any IEnumerable becomes a JSON array here. MiniJSON's serializer takes only
                // IList as an array and writes other objects as the string from ToString.
                case IEnumerable seq:
                    w.WriteStartArray();
                    foreach (var item in seq) Write(w, item);
                    w.WriteEndArray();
                    break;
                default: w.WriteStringValue(Convert.ToString(o, CultureInfo.InvariantCulture)); break;
            }
        }
    }

    // The data files sit next to the assemblies (copied to the output by Plugins.csproj).
    internal static class DataFile
    {
        static readonly JsonSerializerOptions Options = new() { PropertyNameCaseInsensitive = true };

        public static T Load<T>(string name) =>
            JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, name)), Options);
    }
}
