using FairyGUI;

/// <summary>
/// Per-frame and interval callbacks, run by FairyGUI's Timers (one entry per callback; a callback
/// is matched by its target and method, so Remove works with a new method-group delegate).
/// </summary>
public class TimerManager : SingletonData<TimerManager>
{
    public void AddUpdate(TimerCallback callback)
    {
        Timers.inst.AddUpdate(callback);
    }

    /// <summary>
    /// Calls callback every interval seconds, repeat times (0: until removed).
    /// </summary>
    public void Add(float interval, int repeat, TimerCallback callback)
    {
        Timers.inst.Add(interval, repeat, callback);
    }

    public void Remove(TimerCallback callback)
    {
        Timers.inst.Remove(callback);
    }
}
