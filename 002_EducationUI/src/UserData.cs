/*
 * Tracks the player's level and experience against the level configs, and levels up by carrying
 * surplus experience into later levels.
 */
using System.Collections.Generic;
using UnityEngine;

//游戏资料
public class UserData : UnitSimpleData<UserConfig>
{
    //玩家等级
    public int userLevel { get; protected set; }
    //玩家经验
    public double exp { get; private set; }
    //最大等级
    public int maxUserLevel { get { return config.maxUserLevel; } }
    //当前等级需要多少经验可以升级
    public double needExp { get { return config.getUserLevelConfig(userLevel).needExp; } }
    public string expProgressString { get
        {
            return $"{ObjectConvert.toMPLString(exp)}/{ObjectConvert.toMPLString(needExp)}";
        }
    }
    //玩家体力上限
    public int energyLimit { get { return config.getUserLevelConfig(userLevel).energyLimit; } }
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        userLevel = 1;
        exp = 0;
    }
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        // Unlike reloadDataByConfig, no default of 1 is passed for a missing level.
        userLevel = DictionaryConvert.intValue(parameters, "level");
        exp = DictionaryConvert.doubleValue(parameters, "exp");
    }



    //--------------------------------------------------
    //操作
    //--------------------------------------------------
    public void reloadLevelExp(int level,double exp)
    {
        userLevel = level;
        this.exp = exp;
    }
    /// <summary>
    /// Works on the ref arguments, not the fields, so the caller must store the results, e.g. with
    /// reloadLevelExp. Returns false with no change when there are no level configs or the level is
    /// already at the maximum.
    /// </summary>
    public bool addExp(double addExp, ref int userLevel, ref double exp)
    {
        if (config.levelConfigs.Count == 0)
        {
            return false;
        }
        if (userLevel >= maxUserLevel)
        {
            return false;
        }
        // Stops at maxUserLevel; experience left over when the cap is reached is discarded, and
        // exp stays 0.
        while (addExp > 0 && userLevel < maxUserLevel)
        {  //当前等级需要经验
            double needExp = config.getUserLevelConfig(userLevel).needExp;
            if (exp + addExp >= needExp)
            {
                //升级
                userLevel += 1;
                // Surplus carries over: with exp 30, addExp 100 and needExp 80, the level rises
                // and addExp becomes 50 for the next round.
                addExp = exp + addExp - needExp;
                exp = 0;
            }
            else
            {
                exp += addExp;
                addExp = 0;
            }
        }
        return true;
    }

    //------------------------------------------------------
    //缓存数据
    //------------------------------------------------------
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["level"] = userLevel;
        cacheData["exp"] = exp;
        return base.toCacheData();
    }

}
