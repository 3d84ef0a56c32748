// Stand-in for the Bugly crash-reporting agent (BuglyAgent): nothing is sent; it keeps only whether
// it was started, and with which app id.
public enum LogSeverity { LogInfo }

public static class BuglyAgent
{
    public static string AppId { get; private set; }
    /// <summary>True once InitWithAppId ran.</summary>
    public static bool Started { get; private set; }

    public static void ConfigDebugMode(bool enable) { }

    public static void ConfigDefault(string channel, string version, string user, long delay) { }

    public static void InitWithAppId(string appId)
    {
        AppId = appId;
        Started = true;
    }

    public static void EnableExceptionHandler() { }

    public static void PrintLog(LogSeverity level, string message) { }

    /// <summary>Forgets what was kept (host side, for tests).</summary>
    public static void Reset()
    {
        Started = false;
        AppId = null;
    }
}
