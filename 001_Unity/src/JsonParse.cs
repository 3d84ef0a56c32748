/*
 * Converts JSON text into plain dictionaries, lists and scalars by walking a JsonDocument
 * recursively, and writes objects back out with JsonSerializer.
 */
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// JSON text to and from plain objects: objects come back as Dictionary&lt;string, object&gt;, arrays as
/// List&lt;object&gt;, numbers as int, long or double.
/// </summary>
public static class JsonParse
{
    public static T DeserializeObject<T>(string json) {
        using (JsonDocument doc = JsonDocument.Parse(json)) {
            // toObject copies each value into plain objects before the document is disposed; a T
            // that doesn't match the root's kind throws InvalidCastException.
            return (T)toObject(doc.RootElement);
        }
    }

    public static string SerializeObject(object obj) {
        return JsonSerializer.Serialize(obj);
    }

    static object toObject(JsonElement e) {
        switch (e.ValueKind) {
            case JsonValueKind.Object:
                var dict = new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject()) {
                    dict[p.Name] = toObject(p.Value);
                }
                return dict;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) {
                    list.Add(toObject(item));
                }
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                // Numbers try int first, then long, then double: 3 gives int, 3000000000 gives
                // long, 1.5 gives double.
                if (e.TryGetInt32(out int i)) {
                    return i;
                }
                if (e.TryGetInt64(out long l)) {
                    return l;
                }
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            // JSON null becomes null.
            default:
                return null;
        }
    }
}
