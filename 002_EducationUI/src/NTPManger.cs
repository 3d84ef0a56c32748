using System;

/// <summary>
/// Network time in Unix seconds. No time server can be had here: the time source is this machine's
/// clock. A sync reads the source, keeps its offset against the local clock and becomes effective.
/// </summary>
public class NTPManger : SingletonData<NTPManger>
{
    public event Action synchronizeStartEvent;
    public event Action synchronizeSuccEvent;
    public event Action synchronizeFailEvent;

    /// <summary>
    /// Source time minus local time, in seconds, from the last sync.
    /// </summary>
    public double _networkOffset;

    /// <summary>
    /// True once a sync has succeeded.
    /// </summary>
    public bool isEffective { get; private set; }

    /// <summary>
    /// True while a sync runs.
    /// </summary>
    public bool isSynchronize { get; private set; }

    public int time
    {
        get { return (int)(localTime + _networkOffset); }
    }

    /// <summary>
    /// The next local midnight after time.
    /// </summary>
    public int ZeroTimeStamp
    {
        get { return nextZeroTime(time, 1); }
    }

    /// <summary>
    /// Whether the time source can be reached; this machine's clock always can.
    /// </summary>
    public static bool ConnectionEnabled()
    {
        return true;
    }

    public void checkSynchronizeTime()
    {
        if (isSynchronize)
        {
            return;
        }
        if (!ConnectionEnabled())
        {
            synchronizeFailEvent?.Invoke();
            return;
        }
        isSynchronize = true;
        synchronizeStartEvent?.Invoke();
        _networkOffset = sourceTime - localTime;
        isEffective = true;
        isSynchronize = false;
        synchronizeSuccEvent?.Invoke();
    }

    /// <summary>
    /// Local midnight days days after the day of time.
    /// </summary>
    public static int nextZeroTime(int time, int days)
    {
        DateTime day = DateTimeOffset.FromUnixTimeSeconds(time).ToLocalTime().Date.AddDays(Math.Max(1, days));
        return (int)new DateTimeOffset(day, TimeZoneInfo.Local.GetUtcOffset(day)).ToUnixTimeSeconds();
    }

    private static double localTime
    {
        get { return DateTimeOffset.Now.ToUnixTimeMilliseconds() / 1000d; }
    }

    private static double sourceTime
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000d; }
    }
}
