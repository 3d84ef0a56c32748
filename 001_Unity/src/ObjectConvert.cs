using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

public static class ObjectConvert
{
    /// <summary>
    /// True for null and for a destroyed Unity object.
    /// </summary>
    public static bool isNull(object obj) {
        if (obj is UnityEngine.Object unityObject) {
            return unityObject == null;
        }
        return obj == null;
    }

    public static string toString(object obj) {
        return obj == null ? string.Empty : Convert.ToString(obj, CultureInfo.InvariantCulture);
    }

    public static double toDouble(object obj, double def = 0) {
        if (obj == null) {
            return def;
        }
        if (obj is string s) {
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : def;
        }
        try {
            return Convert.ToDouble(obj, CultureInfo.InvariantCulture);
        } catch (Exception) {
            return def;
        }
    }

    public static int toInt(object obj, int def = 0) {
        if (obj is int i) {
            return i;
        }
        double d = toDouble(obj, double.NaN);
        return double.IsNaN(d) ? def : (int)d;
    }

    public static float toFloat(object obj, float def = 0) {
        return (float)toDouble(obj, def);
    }

    public static bool toBool(object obj, bool def = false) {
        if (obj == null) {
            return def;
        }
        if (obj is bool b) {
            return b;
        }
        if (obj is string s) {
            if (bool.TryParse(s, out b)) {
                return b;
            }
        }
        double d = toDouble(obj, double.NaN);
        return double.IsNaN(d) ? def : d != 0;
    }

    public static Dictionary<string, object> toDictionary(object obj, Dictionary<string, object> def = null) {
        return obj as Dictionary<string, object> ?? def;
    }

    /// <summary>
    /// A public static property or field, searched up the base classes (Instance lives on generic bases).
    /// </summary>
    public static T getStaticProperty<T>(Type type, string name) {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        PropertyInfo property = type.GetProperty(name, flags);
        if (property != null) {
            return (T)property.GetValue(null);
        }
        FieldInfo field = type.GetField(name, flags);
        return field != null ? (T)field.GetValue(null) : default(T);
    }

    /// <summary>
    /// Calls an instance method (public or not) by name.
    /// </summary>
    public static object invokeMethod(object target, string method, object[] args) {
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return info?.Invoke(target, args);
    }

    static readonly string[] Units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Short number text: three significant digits, cut (not rounded), and a K/M/B/T unit, e.g. 9999
    /// gives "9.99K".
    /// </summary>
    public static string toMPLString(double value) {
        int unit = 0;
        while (Math.Abs(value) >= 1000 && unit < Units.Length - 1) {
            value /= 1000;
            unit++;
        }
        if (Math.Abs(value) >= 1000) {
            return value.ToString("0.##e+0", CultureInfo.InvariantCulture) + Units[unit];
        }
        decimal scale = unit == 0 || Math.Abs(value) >= 100 ? 1 : Math.Abs(value) >= 10 ? 10 : 100;
        value = (double)(Math.Truncate((decimal)value * scale) / scale);
        return value.ToString("0.##", CultureInfo.InvariantCulture) + Units[unit];
    }

    /// <summary>
    /// A number given as digits: unchanged up to max, else shortened as toMPLString does.
    /// </summary>
    public static string toMPString(string number, int max) {
        double value = toDouble(number);
        return value <= max ? number : toMPLString(value);
    }
}
