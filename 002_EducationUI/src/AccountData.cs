/// <summary>
/// Plain account record holding an id, a display name, a numeric subtype and a real-name
/// verification flag.
/// </summary>
public class AccountData
{
    public string accountId
    {
        get;
        set;
    }

    public string accountName
    {
        get;
        set;
    }

    public int subType
    {
        get;
        set;
    }

    public bool isRealNameVerified
    {
        get;
        set;
    }
}
