// Stand-in for the Bugly crash-reporting agent (BuglyAgent): its settings and logs are kept in memory, nothing is sent.
using System.Collections.Generic;

public enum LogSeverity { LogInfo }

public static class BuglyAgent
{
    public static bool DebugMode { get; private set; }
    public static string Channel { get; private set; }
    public static string Version { get; private set; }
    public static string User { get; private set; }
    public static long Delay { get; private set; }
    public static string AppId { get; private set; }
    /// <summary>True once InitWithAppId ran.</summary>
    public static bool Started { get; private set; }
    public static bool ExceptionHandlerEnabled { get; private set; }
    /// <summary>Every PrintLog call, in order (host side).</summary>
    public static readonly List<KeyValuePair<LogSeverity, string>> Logs = new List<KeyValuePair<LogSeverity, string>>();

    public static void ConfigDebugMode(bool enable) => DebugMode = enable;

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Channel = channel;
        Version = version;
        User = user;
        Delay = delay;
    }

    public static void InitWithAppId(string appId)
    {
        AppId = appId;
        Started = true;
    }

    public static void EnableExceptionHandler() => ExceptionHandlerEnabled = true;

    public static void PrintLog(LogSeverity level, string message) => Logs.Add(new KeyValuePair<LogSeverity, string>(level, message));

    /// <summary>Forgets what was kept (host side, for tests).</summary>
    public static void Reset()
    {
        DebugMode = Started = ExceptionHandlerEnabled = false;
        Channel = Version = User = AppId = null;
        Delay = 0;
        Logs.Clear();
    }
}
