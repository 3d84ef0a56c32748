/// <summary>
/// Holds the Android event token strings for revenue and retention events.
/// </summary>
public class AdjustEventAndroidKey
{
    public const string Revenue = "YOUR_ADJUST_ANDROID_REVENUE_TOKEN";
    public const string Retention = "YOUR_ADJUST_ANDROID_RETENTION_TOKEN";

    public AdjustEventAndroidKey() { }
}
