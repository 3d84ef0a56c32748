/*
 * Reads one unlockable system's settings from a parameter dictionary: its name, the stage, level
 * and battle count thresholds, and a type. The type is stored in the data as a string, defaults to
 * "stage" and is turned into one of the UnlockSystemType constants.
 */
using System.Collections.Generic;

/// <summary>
/// 解锁系统配置
/// </summary>
public class UnlockSystemConfig : NSConfigObject
{
    /// <summary>
    /// 系统名
    /// </summary>
    public string system { get; private set; }

    /// <summary>
    /// 阶段
    /// </summary>
    public int stage { get; private set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int level { get; private set; }

    /// <summary>
    /// 战斗次数
    /// </summary>
    public int battleCount { get; private set; }

    /// <summary>
    /// 类型
    /// </summary>
    public int type { get; private set; }

    /// <summary>
    /// 通过参数初始化
    /// </summary>
    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        system = DictionaryConvert.stringValue(parameters, "system");
        stage = DictionaryConvert.intValue(parameters, "stage");
        level = DictionaryConvert.intValue(parameters, "level");
        battleCount = DictionaryConvert.intValue(parameters, "battleCount");

        string typeName = DictionaryConvert.stringValue(parameters, "type", "stage");
        // For example, "level" maps to UnlockSystemType.Level, which is 1, through the Types
        // table.
        type = DictionaryConvert.intValue(UnlockSystemType.Types, typeName);
    }
};
