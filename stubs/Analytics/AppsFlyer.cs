// Stand-in for the AppsFlyer attribution SDK: events and the customer user id are kept in memory, nothing is sent.
using System.Collections.Generic;

public static class AppsFlyer
{
    /// <summary>Every trackRichEvent call, in order, with a copy of its values (host side).</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

    /// <summary>The last id passed to setCustomerUserID (host side).</summary>
    public static string CustomerUserID { get; private set; }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(eventValues)));
    }

    public static void setCustomerUserID(string id) => CustomerUserID = id;

    /// <summary>Forgets what was kept (host side, for tests).</summary>
    public static void Reset() { Events.Clear(); CustomerUserID = null; }
}
