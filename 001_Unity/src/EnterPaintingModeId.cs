/// <summary>
/// Numeric id constants for entering painting mode, here only the share-shots mode.
/// </summary>
public class EnterPaintingModeId
{
    public const int ShareShots = 1025; // 背景图分享生成

    public EnterPaintingModeId()
    {
    }
}
