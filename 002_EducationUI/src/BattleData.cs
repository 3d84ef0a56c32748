/*
 * Constant tables for battle statistics: a battle type name, numeric result codes from start to
 * revive, and a passed flag where 0 means no and 1 yes.
 */
using UnityEngine;

public class EduBattleType
{
    /// <summary>
    /// 战斗类型：普通
    /// </summary>
    public const string Normal = "普通";
}

/// <summary>
/// 定义battleResult
/// </summary>
public class EduBattleResult
{
    public const int Start = 0;
    
    public const int Pause = 1;
    
    public const int Continue = 2;
    
    public const int Success = 3;
    
    public const int Failed = 4;
    
    public const int Revive = 5;
}

public class EduBattlePassed
{
    public const int NO = 0;

    public const int YES = 1;
}
