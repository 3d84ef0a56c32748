using System.Collections.Generic;

/// <summary>
/// 解锁系统类型
/// </summary>
public class UnlockSystemType
{
    /// <summary>
    /// 关卡
    /// </summary>
    public const int Stage = 0;
    
    /// <summary>
    /// 等级
    /// </summary>
    public const int Level = 1;
    
    /// <summary>
    /// 关卡战斗次数
    /// </summary>
    public const int StageBattleCount = 2;
    
    /// <summary>
    /// 类型
    /// </summary>
    public static Dictionary<string,int> Types = new Dictionary<string,int>
    {
        {"stage", Stage},
        {"level", Level},
        {"stageBattleCount", StageBattleCount},
    };
};
