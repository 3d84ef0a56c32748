/// <summary>
/// Where the education screen is with a network-time problem: nothing, the window shown (again),
/// a sync running, or the clock found offset.
/// </summary>
public enum NTPNetworkStatus
{
    None,
    ShowWindow,
    ReShowWindow,
    Timeing,
    Offset
}
