// Stand-in for Unity's Java bridge (UnityEngine): AndroidJavaObject, AndroidJavaClass and
// AndroidJavaException. They stand for the Android device: the Java classes and methods the game
// calls that have an answer on this machine answer from it (java.util.Locale from
// CultureInfo.CurrentCulture, java.util.TimeZone from TimeZoneInfo.Local); the mail intent the
// game builds can be started from the Unity activity and is then kept in
// AndroidDevice.StartedActivities. Any other class, method or field throws AndroidJavaException,
// as a missing one does on a device, so the game's own fallbacks run.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;
        internal readonly object m_Value;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_Value = AndroidDevice.Construct(className, args ?? new object[0]);
        }

        // A class reference (value null) or a Java object the device hands out.
        internal AndroidJavaObject(string className, object value)
        {
            m_ClassName = className;
            m_Value = value;
        }

        public T Call<T>(string methodName, params object[] args) => AndroidDevice.As<T>(AndroidDevice.Call(this, methodName, args ?? new object[0]));
        public void Call(string methodName, params object[] args) => AndroidDevice.Call(this, methodName, args ?? new object[0]);
        public T CallStatic<T>(string methodName, params object[] args) => AndroidDevice.As<T>(AndroidDevice.CallStatic(m_ClassName, methodName, args ?? new object[0]));
        public T GetStatic<T>(string fieldName) => AndroidDevice.As<T>(AndroidDevice.GetStatic(m_ClassName, fieldName));

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, which releases the Java object
        /// reference it holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, (object)null) => AndroidDevice.CheckClass(className);
    }

    /// <summary>An android.content.Intent as the game filled it in.</summary>
    public sealed class AndroidIntent
    {
        public string Action { get; internal set; }
        public string Data { get; internal set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        internal AndroidIntent Copy()
        {
            var copy = new AndroidIntent { Action = Action, Data = Data };
            foreach (var e in Extras) copy.Extras[e.Key] = e.Value;
            return copy;
        }
    }

    /// <summary>Host side: the device the Java bridge stands for.</summary>
    public static class AndroidDevice
    {
        const string Locale = "java.util.Locale", TimeZone = "java.util.TimeZone", Intent = "android.content.Intent",
            Uri = "android.net.Uri", UnityPlayer = "com.unity3d.player.UnityPlayer",
            Activity = "com.unity3d.player.UnityPlayerActivity", ComponentName = "android.content.ComponentName";

        static readonly string[] s_Classes = { Locale, TimeZone, Intent, Uri, UnityPlayer, Activity, ComponentName };
        static readonly object s_Activity = new object();

        /// <summary>Intents passed to the activity's startActivity, as they were at that moment.</summary>
        public static readonly List<AndroidIntent> StartedActivities = new List<AndroidIntent>();

        internal static void Reset() => StartedActivities.Clear();

        internal static void CheckClass(string className)
        {
            if (Array.IndexOf(s_Classes, className) < 0) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        internal static object Construct(string className, object[] args)
        {
            CheckClass(className);
            if (className == Intent && args.Length == 0) return new AndroidIntent();
            throw NoMethod(className, "<init>", args);
        }

        internal static object CallStatic(string className, string method, object[] args)
        {
            CheckClass(className);
            switch (className + "." + method)
            {
                case Locale + ".getDefault" when args.Length == 0: return new AndroidJavaObject(Locale, CultureInfo.CurrentCulture);
                case TimeZone + ".getDefault" when args.Length == 0: return new AndroidJavaObject(TimeZone, TimeZoneInfo.Local);
                case Uri + ".parse" when args.Length == 1 && args[0] is string s: return new AndroidJavaObject(Uri, s);
            }
            throw NoMethod(className, method, args);
        }

        internal static object GetStatic(string className, string field)
        {
            CheckClass(className);
            switch (className + "." + field)
            {
                case Intent + ".ACTION_SENDTO": return "android.intent.action.SENDTO";
                case Intent + ".EXTRA_SUBJECT": return "android.intent.extra.SUBJECT";
                case Intent + ".EXTRA_TEXT": return "android.intent.extra.TEXT";
                case UnityPlayer + ".currentActivity": return new AndroidJavaObject(Activity, s_Activity);
            }
            throw new AndroidJavaException($"java.lang.NoSuchFieldError: no static field \"{field}\" in class \"{className}\"");
        }

        internal static object Call(AndroidJavaObject o, string method, object[] args)
        {
            if (o.m_Value == null) throw NoMethod(o.m_ClassName, method, args); // a class has no instance methods
            switch (o.m_Value)
            {
                case CultureInfo c when args.Length == 0:
                    string language = LocaleLanguage(c), display = LocaleDisplayLanguage(c);
                    RegionInfo region = LocaleRegion(c);
                    switch (method)
                    {
                        case "getLanguage": return language;
                        case "getCountry": return region?.TwoLetterISORegionName ?? "";
                        case "getISO3Language": return language == "" ? "" : c.ThreeLetterISOLanguageName;
                        case "getISO3Country": return region?.ThreeLetterISORegionName ?? "";
                        case "getDisplayLanguage": return display;
                        case "getDisplayCountry": return region?.NativeName ?? "";
                        case "getDisplayName": return region == null ? display : $"{display} ({region.NativeName})";
                        case "toString": return region == null ? language : language + "_" + region.TwoLetterISORegionName;
                    }
                    break;
                case TimeZoneInfo tz when args.Length == 0:
                    switch (method)
                    {
                        case "getRawOffset": return (int)tz.BaseUtcOffset.TotalMilliseconds;
                        case "getDisplayName": return tz.StandardName;
                        case "getID": return tz.Id;
                    }
                    break;
                case AndroidIntent intent:
                    switch (method)
                    {
                        case "setAction" when args.Length == 1 && args[0] is string action:
                            intent.Action = action;
                            return o;
                        case "setData" when args.Length == 1 && args[0] is AndroidJavaObject uri && uri.m_ClassName == Uri:
                            intent.Data = (string)uri.m_Value;
                            return o;
                        case "putExtra" when args.Length == 2 && args[0] is string name:
                            intent.Extras[name] = args[1];
                            return o;
                    }
                    break;
                case string text when o.m_ClassName == Uri && method == "toString" && args.Length == 0:
                    return text;
                case string className when o.m_ClassName == ComponentName && method == "getClassName" && args.Length == 0:
                    return className;
                case object _ when o.m_ClassName == Activity:
                    if (method == "getComponentName" && args.Length == 0) return new AndroidJavaObject(ComponentName, Activity);
                    if (method == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject started && started.m_Value is AndroidIntent sent)
                    {
                        // No activity starts in this stub; the intent is only copied into
                        // StartedActivities, where Android would hand it to an app that accepts
                        // it.
                        StartedActivities.Add(sent.Copy());
                        return null;
                    }
                    break;
            }
            throw NoMethod(o.m_ClassName, method, args);
        }

        static string LocaleLanguage(CultureInfo c) => c.Name == "" ? "" : c.TwoLetterISOLanguageName;

        static string LocaleDisplayLanguage(CultureInfo c) => c.Name == "" ? "" : CultureInfo.GetCultureInfo(c.TwoLetterISOLanguageName).NativeName;

        static RegionInfo LocaleRegion(CultureInfo c) => c.Name == "" || c.IsNeutralCulture ? null : new RegionInfo(c.Name);

        static AndroidJavaException NoMethod(string className, string method, object[] args) =>
            new AndroidJavaException($"java.lang.NoSuchMethodError: no method \"{method}\" with {args.Length} argument(s) in class \"{className}\"");

        internal static T As<T>(object value)
        {
            if (value == null) return default;
            if (value is T t) return t;
            try { return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                throw new AndroidJavaException($"java.lang.ClassCastException: {value.GetType().Name} cannot be returned as {typeof(T).Name}");
            }
        }
    }
}
