/*
 * Holds the runtime unlock state for one UnlockSystemConfig. The state starts locked when it is
 * built from the config, or is restored from a cached dictionary; toCacheData writes the id and
 * the flag back. Each unlock method works only while the entry is locked and only for its own
 * config type. On success it sets isUnlock and raises unlockSystemAction with the system name, so
 * the event fires at most once for each loaded state.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 解锁系统数据
/// </summary>
public class UnlockSystemData : UnitSimpleData<UnlockSystemConfig>
{
    /// <summary>
    /// 是解锁
    /// </summary>
    public bool isUnlock { get; private set; }

    /// <summary>
    /// 解锁系统事件
    /// </summary>
    public event Action<string> unlockSystemAction;

    /// <summary>
    /// 通过配置重新加载数据
    /// </summary>
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        id = config.id;
        isUnlock = false;
    }

    /// <summary>
    /// 通过参数重新加载
    /// </summary>
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        id = DictionaryConvert.intValue(parameters, "id");
        isUnlock = DictionaryConvert.boolValue(parameters, "isUnlock");
    }

    public override Dictionary<string, object> toCacheData()
    {
        // Writes both fields into cacheData, then returns whatever the base method gives back.
        cacheData["id"] = id;
        cacheData["isUnlock"] = isUnlock;
        return base.toCacheData();
    }

    /// <summary>
    /// 通过关卡解锁
    /// </summary>
    public bool unlockByStage(int val)
    {
        // Once unlocked, every method returns false and the event is not raised again.
        if(isUnlock)
            return false;

        // For example, with a configured stage of 5, a value of 5 or more unlocks and a value of 4
        // does not.
        if(config.type == UnlockSystemType.Stage && val >= config.stage)
        {
            isUnlock = true;
            unlockSystemAction?.Invoke(config.system);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 通过等级解锁
    /// </summary>
    public bool unlockByLevel(int val)
    {
        if(isUnlock)
            return false;

        if(config.type == UnlockSystemType.Level && val >= config.level)
        {
            isUnlock = true;
            unlockSystemAction?.Invoke(config.system);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 通过进度解锁
    /// </summary>
    public bool unlockByStageBattleCount(int stage, int battleCount)
    {
        if(isUnlock)
            return false;

        if(config.type == UnlockSystemType.StageBattleCount)
        {
            // && binds tighter than ||, so this unlocks on a later stage, or on the same stage
            // once enough battles are done. With config stage 3 and count 2: (3, 1) fails, while
            // (3, 2) and (4, 0) unlock.
            if(stage == config.stage && battleCount >= config.battleCount || stage > config.stage)
            {
                this.isUnlock = true;
                unlockSystemAction?.Invoke(config.system);
                return true;
            }
        }

        return false;
    }
}
