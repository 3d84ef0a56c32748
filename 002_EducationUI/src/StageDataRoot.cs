/*
 * Keeps all stages in a doubly linked chain and tracks the highest passed stage and the current
 * stage. updateValue rebuilds the links and both values after a reload. passStage applies one
 * battle result: it passes the stage, unlocks the next one and raises the matching events.
 */
using System.Linq;
using System;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class StageDataRoot : SimpleDataRoot<StageConfig, StageData, StageConfigRoot>
{
    #region
    /// <summary>
    /// 最高通关关卡
    /// </summary>
    public int maxPassStage { get; private set; }
    /// <summary>
    /// 当前关卡（未通关最低）
    /// </summary>
    public int currentStage { get; private set; }

    public event Action<int> unlockStageAction;
    public event Action<int> passStageAction;
    public event Action<StageData> addStageBattleCountAction;
    #endregion

    #region 操作
    protected override void updateValue()
    {
        /// <summary>
        /// 更新关联关系
        /// </summary>
        /// 
        base.updateValue();
        // Links are set only when there are two or more stages, so a single stage keeps whatever
        // prev and next it already had.
        if (dataList.Count > 1)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                var data = dataList[i];
                if (i == 0)
                {
                    data.prev = null;
                    data.next = dataList[i + 1];
                }
                else if (i == dataList.Count - 1)
                {
                    data.prev = dataList[i - 1];
                    data.next = null;
                }
                else
                {
                    data.prev = dataList[i - 1];
                    data.next = dataList[i + 1];
                }
            }
        }

        //获取当前关卡
        maxPassStage = 0;
        currentStage = 0;
        // Example: with stages 1 and 2 passed and stage 3 unlocked, maxPassStage is 2 and
        // currentStage is 3; with no stage unlocked, currentStage falls back to maxPassStage.
        foreach (var stageData in dataList)
        {
            if (stageData.status == StageStatus.Pass)
            {
                maxPassStage = Mathf.Max(maxPassStage, stageData.id);
            }

            if (stageData.status == StageStatus.Unlock)
            {
                currentStage = Mathf.Max(currentStage, stageData.id);
            }

        }
        if (currentStage == 0)//全部闯关完毕，取最高关卡
        {
            currentStage = maxPassStage;
        }
    }

    public void passStage(StageData stageData, int index, bool pass)
    {
        if (pass)
        {
            if (stageData.pass())
            {
                if (stageData.next != null)
                {
                    // unlock returns false when the next stage was not locked, but currentStage
                    // and unlockStageAction are still updated with its id.
                    stageData.next.unlock();
                    currentStage = Mathf.Max(currentStage, stageData.next.id);
                    unlockStageAction?.Invoke(stageData.next.id);
                }

                maxPassStage = Mathf.Max(maxPassStage, stageData.id);
                passStageAction?.Invoke(maxPassStage);
            }
        }
        // Runs for losses too, so every attempt updates index and battleCount and raises
        // addStageBattleCountAction.
        stageData.updateParameters(index);
        addStageBattleCountAction?.Invoke(stageData);
    }
    #endregion
}
