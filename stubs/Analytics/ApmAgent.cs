// Stand-in for the APM (performance monitoring) agent: it only records that it was started; nothing is measured or sent.
public static class ApmAgent
{
    /// <summary>True once Init ran (host side).</summary>
    public static bool Started { get; private set; }

    public static void Init() => Started = true;

    /// <summary>Forgets that it started (host side, for tests).</summary>
    public static void Reset() => Started = false;
}
