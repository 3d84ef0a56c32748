/// <summary>
/// Stage progress states; an unlocked stage must be passed before it counts as cleared.
/// </summary>
public class StageStatus
{
    /// <summary>
    /// 无状态-需先派发通关数据
    /// </summary>
    public const int None = 0;
    /// <summary>
    /// 锁定
    /// </summary>
    public const int Lock = 1;
    /// <summary>
    /// 解锁
    /// </summary>
    public const int Unlock = 2;
    /// <summary>
    /// 通关
    /// </summary>
    public const int Pass = 3;
}
