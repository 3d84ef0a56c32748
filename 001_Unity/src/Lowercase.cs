/// <summary>
/// Shared lowercase string constants for sides, layout positions and body or shape kinds. The
/// static hash fields cache GetHashCode of five side and position names once, when the type is
/// initialized, so callers can compare an int instead of hashing the string each time.
/// </summary>
public static class Lowercase
{
    public const string None = "none";
    public const string Left = "left";
    public const string Right = "right";
    public const string Top = "top";
    public const string Bottom = "bottom";
    public const string Middle = "middle";
    public const string Other = "other";
    public const string System = "system";
    public const string Normal = "normal";
    public const string Body = "body";
    public const string Polygon = "polygon";        // 图形
    public const string Circle = "circle"; 

    public const string AttackBody = "attackBody";  // 战斗体

    public static int LeftHashCode = Left.GetHashCode();
    public static int RightHashCode = Right.GetHashCode();
    public static int TopHashCode = Top.GetHashCode();
    public static int BottomHashCode = Bottom.GetHashCode();
    public static int MiddleHashCode = Middle.GetHashCode();
}
