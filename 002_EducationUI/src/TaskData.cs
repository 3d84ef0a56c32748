using UnityEngine;

/// <summary>
/// 定义content_type
/// </summary>
public class EduContentType
{
    /// <summary>
    /// 天赋
    /// </summary>
    public const string Talent = "天赋升级";
    
    /// <summary>
    /// 好感
    /// </summary>
    public const string Npc = "好感升级";
}

/// <summary>
/// These strings are reported values; keep them stable.
/// </summary>
public class EduTaskType
{
    /// <summary>
    /// 任务类型：日常
    /// </summary>
    public const string Normal = "日常任务";
    
    /// <summary>
    /// 任务类型：特殊
    /// </summary>
    public const string Special = "特殊任务";
}

/// <summary>
/// 定义task_result
/// </summary>
public class EduTaskResult
{
    /// <summary>
    /// Reported task_result codes; keep the numbers fixed.
    /// </summary>
    public const int Start = 0;
    public const int Complete = 1;
    public const int PartComplete = 2;
}
