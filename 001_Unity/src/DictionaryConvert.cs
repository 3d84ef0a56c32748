/*
 * Extension readers that pull typed values out of the nested dictionaries and lists JSON parsing
 * yields, giving a default when the dictionary is null, the key is null or missing, or the value
 * won't convert. Each reader goes through value for the raw entry, then through ObjectConvert or
 * an as-cast. Helpers also read lists by index, pick random elements and copy protobuf repeated
 * fields.
 */
using System.Collections.Generic;

/// <summary>
/// Typed, null-safe readers over JSON-shaped dictionaries (a missing key or a null dictionary gives the default).
/// </summary>
public static class DictionaryConvert
{
    /// <summary>
    /// The hit is boxed so every reader shares one null-means-absent signal; a key present with a
    /// null value looks the same as a missing key.
    /// </summary>
    static object value<K, V>(Dictionary<K, V> d, K key) {
        V v;
        return d != null && key != null && d.TryGetValue(key, out v) ? (object)v : null;
    }

    public static int intValue<K, V>(this Dictionary<K, V> d, K key, int def = 0) {
        // Goes through ObjectConvert.toInt, so "7" and 7.9 both give 7, while an unparseable
        // string gives def.
        return ObjectConvert.toInt(value(d, key), def);
    }

    public static string stringValue(this Dictionary<string, object> d, string key, string def = null) {
        object v = value(d, key);
        // Only a missing or null value yields def; a present number such as 5 becomes the string
        // "5" under the invariant culture.
        return v == null ? def : ObjectConvert.toString(v);
    }

    public static double doubleValue(this Dictionary<string, object> d, string key, double def = 0) {
        return ObjectConvert.toDouble(value(d, key), def);
    }

    public static float floatValue(this Dictionary<string, object> d, string key, float def = 0) {
        return ObjectConvert.toFloat(value(d, key), def);
    }

    public static bool boolValue(this Dictionary<string, object> d, string key, bool def = false) {
        return ObjectConvert.toBool(value(d, key), def);
    }

    public static Dictionary<string, object> dictionaryValue(this Dictionary<string, object> d, string key) {
        return value(d, key) as Dictionary<string, object>;
    }

    public static Dictionary<K, V> dictionaryValue<K, V>(this Dictionary<string, object> d, string key) {
        return value(d, key) as Dictionary<K, V>;
    }

    /// <summary>
    /// The list under key, or an empty list.
    /// </summary>
    public static List<object> listValue(this Dictionary<string, object> d, string key) {
        // A value that is not a List<object>, such as a scalar, also yields a fresh empty list, so
        // callers never get null.
        return value(d, key) as List<object> ?? new List<object>();
    }

    public static List<int> intListValue(this Dictionary<string, object> d, string key) {
        // Elements that don't convert become 0, since toInt is called without a default.
        return listValue(d, key).ConvertAll(v => ObjectConvert.toInt(v));
    }

    public static List<double> doubleListValue(this Dictionary<string, object> d, string key) {
        return listValue(d, key).ConvertAll(v => ObjectConvert.toDouble(v));
    }

    /// <summary>
    /// One T per dictionary in the list under key (a scalar there gives an empty list).
    /// </summary>
    public static List<T> objectListValue<T>(this Dictionary<string, object> d, string key) where T : NSConfigObject, new() {
        var list = new List<T>();
        foreach (object item in listValue(d, key)) {
            // Items that are not dictionaries are skipped without error.
            if (item is Dictionary<string, object> p) {
                T t = new T();
                t.initialize(p);
                list.Add(t);
            }
        }
        return list;
    }

    /// <summary>
    /// One T per entry of the dictionary under key, built with initialize(entryKey, entry) and keyed by its id.
    /// </summary>
    public static Dictionary<int, T> objectDictValueByDict<T>(this Dictionary<string, object> d, string key) where T : NSConfigObject, new() {
        var result = new Dictionary<int, T>();
        Dictionary<string, object> entries = dictionaryValue(d, key);
        if (entries == null) {
            return result;
        }
        foreach (var pair in entries) {
            if (pair.Value is Dictionary<string, object> p) {
                T t = new T();
                t.initialize(pair.Key, p);
                // Entries are keyed by the id initialize sets, not by the string key; two entries
                // with one id leave only the one enumerated later.
                result[t.id] = t;
            }
        }
        return result;
    }

    public static List<V> getValuesList<K, V>(Dictionary<K, V> d) {
        // The values are copied, so the list can be changed without touching the dictionary.
        return d == null ? new List<V>() : new List<V>(d.Values);
    }

    public static K[] getKeys<K, V>(Dictionary<K, V> d) {
        return d == null ? new K[0] : new List<K>(d.Keys).ToArray();
    }

    public static V objectValue<K, V>(this Dictionary<K, V> d, K key, V def = default(V)) {
        V v;
        return d != null && key != null && d.TryGetValue(key, out v) ? v : def;
    }

    public static bool isEmpty<K, V>(this Dictionary<K, V> d) {
        return d == null || d.Count == 0;
    }
}

public static class ListConvert
{
    public static T objectValue<T>(this IList<T> list, int index, T def = default(T)) {
        // A negative or too-large index, or a null list, gives def.
        return list != null && index >= 0 && index < list.Count ? list[index] : def;
    }

    public static T getRandomOne<T>(this IList<T> list) {
        // A null or empty list gives index 0, which objectValue turns into default(T).
        return objectValue(list, IntConvert.toCCRandomIndex(list == null ? 0 : list.Count));
    }
}

public static class RepeatedFieldConvert
{
    public static List<T> toList<T>(Google.Protobuf.Collections.RepeatedField<T> field) {
        // A null field yields an empty list; otherwise its elements are copied into a new List.
        return field == null ? new List<T>() : new List<T>(field);
    }
}
