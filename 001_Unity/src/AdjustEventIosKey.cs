/// <summary>
/// Holds the iOS event token strings for revenue and retention events, mirroring the Android key
/// class.
/// </summary>
public class AdjustEventIosKey
{
    public const string Revenue = "YOUR_ADJUST_IOS_REVENUE_TOKEN";
    public const string Retention = "YOUR_ADJUST_IOS_RETENTION_TOKEN";

    public AdjustEventIosKey() { }
}
