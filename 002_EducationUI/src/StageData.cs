/*
 * Tracks one stage's progress and saves it to, or restores it from, the cache dictionary. The
 * status moves from Lock to Unlock to Pass, and the stage also keeps the highest index reached and
 * a battle count. StageDataRoot links prev and next, and each event fires only after its change
 * succeeds.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using System.Linq;

public class StageData : UnitSimpleData<StageConfig>
{
    #region
    /// <summary>
    /// 前一个
    /// </summary>
    public StageData prev;
    /// <summary>
    /// 下一个
    /// </summary>
    public StageData next;

    public int status { get; private set; }
    public int index { get; private set; }
    public int battleCount { get; private set; }
    public int passed => status == StageStatus.Pass ? 1 : 0;

    public event Action unlockAction;
    public event Action passAction;
    public event Action updateAction;
    #endregion

    #region 操作
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        id = config.id;
        // Fresh data unlocks only stage id 1; every other stage starts locked.
        status = (id == 1) ? StageStatus.Unlock : StageStatus.Lock;
        index = 0;
        battleCount = 0;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        id = parameters.intValue("id");
        // Saved data with no status loads as Lock.
        status = parameters.intValue("status", StageStatus.Lock);
        index = parameters.intValue("index");
        battleCount = parameters.intValue("battleCount");
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["status"] = status;
        cacheData["index"] = index;
        cacheData["battleCount"] = battleCount;
        return base.toCacheData();
    }

    public bool unlock()
    {
        // Only Lock can move to Unlock; any other status returns false without raising
        // unlockAction, and pass likewise requires Unlock.
        if (status != StageStatus.Lock)
        {
            return false;
        }

        status = StageStatus.Unlock;
        unlockAction?.Invoke();
        return true;
    }

    public bool pass()
    {
        if (status != StageStatus.Unlock)
        {
            return false;
        }
        status = StageStatus.Pass;
        passAction?.Invoke();
        return true;
    }

    public void updateParameters(int idx)
    {

        // index keeps the highest value seen, so 3 then 2 keeps 3, while battleCount counts every
        // call.
        index = Math.Max(index, idx);
        ++battleCount;
        updateAction?.Invoke();
    }
    #endregion
}
