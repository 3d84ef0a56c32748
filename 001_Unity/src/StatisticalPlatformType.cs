/// <summary>
/// An enum with a single member, whose underlying value is 0.
/// </summary>
public enum StatisticalPlatformType
{
    Appsflyer,
}
