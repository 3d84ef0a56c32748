/*
 * UserLevelConfig holds one level's needed experience and energy limit, and takes its level number
 * from the entry id. UserConfig reads the "levels" table under "config" into a dictionary keyed by
 * level. It also builds a list sorted by ascending level and finds the highest level.
 * getUserLevelConfig caps the requested level at that maximum before the lookup.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 用户等级配置
/// </summary>
public class UserLevelConfig : NSConfigObject
{
    /// <summary>
    /// 等级
    /// </summary>
    public int level { get; private set; }
    
    /// <summary>
    /// 需要经验
    /// </summary>
    public double needExp { get; private set; }
    
    /// <summary>
    /// 体力限制
    /// </summary>
    public int energyLimit { get; private set; }

    /// <summary>
    /// 通过参数初始化
    /// </summary>
    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        // The entry id is the level number.
        level = id;
        needExp = DictionaryConvert.doubleValue(parameters, "needExp");
        energyLimit = DictionaryConvert.intValue(parameters, "energyLimit");
    }
};

/// <summary>
/// 用户配置
/// </summary>
public class UserConfig : NSConfigObject
{
    /// <summary>
    /// 用户等级配置
    /// </summary>
    public Dictionary<int,UserLevelConfig> levelConfigs { get; private set; }
    /// <summary>
    /// 用户等级配置数组
    /// </summary>
    public List<UserLevelConfig> levelConfigArray { get; private set; }
    /// <summary>
    /// 最大用户等级
    /// </summary>
    public int maxUserLevel { get; private set; }

    /// <summary>
    /// 获取用户等级配置
    /// </summary>
    public UserLevelConfig getUserLevelConfig(int level)
    {
        // Requests above the top level are capped: with a maximum of 30, a request for 35 looks up
        // 30. Levels below the lowest entry are passed through unchanged.
        return DictionaryConvert.objectValue<int, UserLevelConfig>(levelConfigs, UnityEngine.Mathf.Min(maxUserLevel, level));
    }

    /// <summary>
    /// 通过参数初始化
    /// </summary>
    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        Dictionary<string, object> configDict = DictionaryConvert.dictionaryValue(parameters, "config");
        levelConfigs = DictionaryConvert.objectDictValueByDict<UserLevelConfig>(configDict, "levels");
        levelConfigArray = DictionaryConvert.getValuesList(levelConfigs);
        // Sorts ascending by level, because the dictionary values come in no defined order.
        levelConfigArray.Sort((x,y)=>x.level.CompareTo(y.level));

        // Stays 0 when the table has no levels.
        maxUserLevel = 0;
        foreach(KeyValuePair<int,UserLevelConfig> item in levelConfigs)
        {
            maxUserLevel = UnityEngine.Mathf.Max(maxUserLevel, item.Value.level);
        }
    }
};
