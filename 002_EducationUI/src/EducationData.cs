/*
 * Gives the game one place to read and change energy, resources, stages, unlock systems and user
 * level, reading all data from singleton DataHandler and ConfigHandler instances. A change never
 * saves at once; it marks the module by name in _saveCacheCounts, and lateUpdate, or losing focus,
 * calls SaveCacheData once for each marked module in ModuleManager.moduleDatas. preload must run
 * first because it creates that dictionary and subscribes the level handlers; stop unsubscribes
 * them in reverse order. A level-up flows through changeLevelEvent, first to the unlock-system
 * check and then to the energy limit update.
 */
using System.Collections.Generic;
using UnityEngine;

public class EducationData
{
    //====================初始化

    //================状态
    private System.Collections.Generic.Dictionary<string, int> _saveCacheCounts;


    //================ 视图结点
    public EducationUI.EducationNode mainNode;

    //================new
    public void preload()
    {
        // lateUpdate reads this dictionary, so calling lateUpdate before preload throws a
        // NullReferenceException.
        _saveCacheCounts = new Dictionary<string, int>();

        Global.OnFocus += OnApplicationFocus;
        startUnlockSystem();
        // startUser must come before startEnergy so that, on a level-up, onChangeLevelEvent runs
        // before Handle_ChangeLevelEvent, since delegates are invoked in the order they were
        // added.
        startUser();
        startEnergy();
        startResource();
        startStage();
    }

    public void preloadOver(bool firstLogin)
    {

    }

    public void update(float dt)
    {

    }

    public void lateUpdate(float dt)
    {
        lateUpdateCacheData(dt);
    }

    public void stop()
    {
        mainNode = null;
        // stopUser nulls every user event, so stopEnergy has to unsubscribe its handler before
        // that point.
        stopStage();
        stopResource();
        stopEnergy();
        stopUser();
        stopUnlockSystem();
        Global.OnFocus -= OnApplicationFocus;
    }

    void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log("OnApplicationFocus:" + focusStatus);
        // Regaining focus only runs checkPopup; losing focus flushes pending saves right away so
        // that marked modules are written while the app is in the background.
        if (focusStatus)
        {
            checkPopup();
        }
        else
        {
            lateUpdateCacheData(0);
        }
    }

    private void lateUpdateCacheData(float dt)
    {
        // The dt argument is not used; a flush happens on every frame that has pending marks.
        if (_saveCacheCounts.Count == 0)
        {
            return;
        }
        foreach (System.Collections.Generic.KeyValuePair<string, int> pair in _saveCacheCounts)
        {
            // Each marked name must be a key in moduleDatas, because the dictionary indexer throws
            // KeyNotFoundException for a missing key.
            ConfigHandler<ModuleManager>.Instance.moduleDatas[pair.Key].SaveCacheData();
        }
        _saveCacheCounts.Clear();
    }

    private void addCacheData(string module)
    {
        // The value 1 is only a marker; marking one module many times in a frame still causes a
        // single save.
        _saveCacheCounts[module] = 1;
    }

    private void saveCacheData()
    {
        // Saves every registered module, whether marked or not, then drops the pending marks
        // because they are covered.
        foreach (KeyValuePair<string, IDataHandler> kvp in ConfigHandler<ModuleManager>.Instance.moduleDatas)
        {
            kvp.Value.SaveCacheData();
        }
        _saveCacheCounts.Clear();
    }

    //=================



    public void checkPopup()
    {

    }


    //===================能量
    /** 建筑总配置 */
    public BuildingConfigRoot buildingConfigRoot
    {
        get { return ConfigHandler<BuildingDataHandler>.Instance.configRoot; }
    }

    /** 能量数据 */
    public EnergyData energyData
    {
        get { return DataHandler<EnergyDataHandler>.Instance.dataRoot.energy; }
    }

    /** 能量添加总数据 */
    public EnergyAddData energyAddData
    {
        get { return DataHandler<EnergyDataHandler>.Instance.dataRoot.add; }
    }

    /** 当前体力总量 */
    public int totalEnergy
    {
        get { return energyData.currentCount; }
    }

    //============存储
    private void saveEnergy()
    {
        addCacheData("energy");
    }

    //================开始停止
    public void startEnergy()
    {
        // Applies the user's current energy limit once at start; later level changes update it
        // through Handle_ChangeLevelEvent.
        energyData.startLimit(userData.energyLimit);
        this.changeLevelEvent += Handle_ChangeLevelEvent;
    }

    public void stopEnergy()
    {
        this.changeLevelEvent -= Handle_ChangeLevelEvent;
    }

    private void Handle_ChangeLevelEvent(int level)
    {
        updateEnergyLimit();
    }

    public void updateEnergyLimit()
    {
        energyData.updateLimit(userData.energyLimit);
    }

    //=====================改变数量
    /** 添加能量数量 */
    public double addEnergyCount(int count, string source = "")
    {
        // The count is saved and the new total returned even when addCount has clamped it to the
        // maximum of 2000.
        energyData.addCount(count);
        saveEnergy();
        return energyData.currentCount;
    }

    /** 消耗体力值 */
    public bool expendEnergyCount(int count, string source = "")
    {
        if (energyData.expendCount(count))
        {
            // Nothing is marked for saving when the spend fails, because the count did not change.
            saveEnergy();
            return true;
        }
        return false;
    }

    public double addEnergy(double count, string source = "")
    {
        // The double is truncated toward zero, so addEnergy(2.7) adds 2 and addEnergy(-1.5) passes
        // -1.
        return addEnergyCount((int)count, source);
    }

    public int costEnergy(double count, string source = "")
    {
        // The success flag is discarded; the caller compares the returned count to find out
        // whether energy was spent.
        expendEnergyCount((int)count, source);
        return energyData.currentCount;
    }

    //====================
    /** 检查是否足够 */
    public bool checkEnergyEnough(double cost)
    {
        return getEnergyLackCount(cost) <= 0;
    }

    /** 获得能量差值 */
    public double getEnergyLackCount(double cost)
    {
        // For example, a cost of 5 with 3 energy gives 2; a cost of 3 with 5 energy gives 0, which
        // checkEnergyEnough reads as enough.
        return Mathd.Max(0, cost - energyData.currentCount);
    }

    public void addEnergyByAddData(EnergyAddData addData)
    {
        // Adds the configured count and then uses up one ad, which lowers remainAdsCount by 1.
        addEnergy(addData.config.count);
        addData.addAdsCount();
    }

    //===================资源
    /** 角色总数据 */
    public HumanDataRoot humanDataRoot
    {
        get { return DataHandler<HumanDataHandler>.Instance.dataRoot; }
    }

    /** 角色总配置 */
    public HumanConfigRoot humanConfigRoot
    {
        get { return DataHandler<HumanDataHandler>.Instance.configRoot; }
    }

    //=================检查
    public event System.Action<int> changeResourceEvent;

    /** 当前金币总量 */
    public double totalGold
    {
        get { return resourceCount(Resource.Gold); }
    }

    /** 当前钻石总量 */
    public double totalGem
    {
        get { return resourceCount(Resource.Gem); }
    }

    /** 资源数量 */
    public double resourceCount(int id)
    {
        // GetCacheData must return a record for the id; otherwise data.count throws.
        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData(id);
        return data.count;
    }

    //==========state
    private void startResource()
    {
    }

    //==========stop
    private void stopResource()
    {
        // Dropping every subscriber means listeners must subscribe again after a restart.
        changeResourceEvent = null;
    }

    //==========change
    public void addGold(double count)
    {
        addResource(Resource.Gold, count);
    }

    public void costGold(double count)
    {
        costResource(Resource.Gold, count);
    }

    public void addGem(double count)
    {
        addResource(Resource.Gem, count);
    }

    public void costGem(double count)
    {
        costResource(Resource.Gem, count);
    }

    public void addResource(int id, double count)
    {
        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData(id);
        // The total never goes below zero: 10 plus -15 is stored as 0.
        data.reloadCount(Mathd.Max(data.count + count, 0));
        saveResource(id);
    }

    public void costResource(int id, double count)
    {
        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData(id);
        // The cost is applied without checking that it is affordable; 10 minus 15 is stored as 0,
        // so callers should call checkResourceEnough first.
        data.reloadCount(Mathd.Max(data.count - count, 0));
        saveResource(id);
    }

    //================
    /** 检查金币是否足够 */
    public bool checkGoldEnough(double cost)
    {
        return checkResourceEnough(Resource.Gold, cost);
    }

    /** 获得金币差值 */
    public double getGoldLackCount(double cost)
    {
        return getResourceLackCount(Resource.Gold, cost);
    }

    /** 检查钻石是否足够 */
    public bool checkGemEnough(double cost)
    {
        return checkResourceEnough(Resource.Gem, cost);
    }

    /** 获得钻石差值 */
    public double getGemLackCount(double cost)
    {
        return getResourceLackCount(Resource.Gem, cost);
    }

    /** 检查是否足够 */
    public bool checkResourceEnough(int id, double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.checkEnough(id, cost);
    }

    /** 获得资源差值 */
    public double getResourceLackCount(int id, double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.getLackCount(id, cost);
    }

    //=------------存储
    public void saveResource(int id)
    {
        addCacheData("resource");
        // Listeners get the resource id so they can update only the affected display.
        changeResourceEvent?.Invoke(id);
    }


    //==========领取奖励
    /** 领取奖励id */
    public void claimRewardId(int rewardId)
    {
        claimRewardIdByParamters(rewardId, ClaimRewardParameters.Default);
    }

    public void claimRewardIdByParamters(int rewardId, ClaimRewardParameters parameters)
    {
        claimRewardListByParameters(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId), parameters);
    }

    /** 领取奖励列表 */
    public void claimRewardList(List<ObjectKeyCount> list)
    {
        claimRewardListByParameters(list, ClaimRewardParameters.Default);
    }

    public void claimRewardListByParameters(List<ObjectKeyCount> list, ClaimRewardParameters parameters)
    {
        foreach (ObjectKeyCount item in list)
        {
            claimRewardByParameters(item, parameters);
        }
    }

    /** 领取奖励 */
    public void claimReward(ObjectKeyCount item)
    {
        claimRewardByParameters(item, ClaimRewardParameters.Default);
    }

    public void claimRewardByParameters(ObjectKeyCount item, ClaimRewardParameters parameters)
    {
        // GetObjectConfig must find a config for the key; only objects of type "resource" are
        // handled and all other types are skipped.
        string type = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(item.Key).Type;
        if (type == "resource")
        {
            if (parameters.reward)
            {
                // Only the keys gold, exp and gem are handled; any other resource key is silently
                // skipped.
                if(item.Key == "gold")
                {
                    addGold(item.Count);
                }else if(item.Key == "exp")
                {
                    addExp(item.Count);
                }else if(item.Key == "gem")
                {
                    addGem(item.Count);
                }
                

            }
            else
            {
                // With reward false the item is a cost: gold and gem are deducted, but experience
                // is never taken away.
                if (item.Key == "gold")
                {
                    costGold(item.Count);
                }
                else if (item.Key == "exp")
                {
                }
                else if (item.Key == "gem")
                {
                    costGem(item.Count);
                }
            }
        }
    }


    //================
    //===============STAGE

    public StageDataRoot stageDataRoot
    {
        get { return DataHandler<StageDataHandler>.Instance.dataRoot; }
    }

    /** 第一个出生关卡s */
    public StageData firstStageData
    {
        get
        {
            // Stage ids are keyed from 1, and objectValue returns the null default when that key
            // is missing.
            return stageDataRoot.datas.objectValue(1, null);
        }
    }

    /** 已经通过关卡 */
    public int maxPassStage
    {
        get { return stageDataRoot.maxPassStage; }
    }

    /** 当前关卡 */
    public int currentStage
    {
        get { return stageDataRoot.currentStage; }
    }

    /** 当前关卡数据 */
    public StageData currentStageData
    {
        // Null when the current stage id has no entry in datas.
        get { return stageDataRoot.datas.objectValue(currentStage, null); }
    }

    //=========状态
    private void startStage()
    {
        foreach (StageData stageData in this.stageDataRoot.dataList)
        {
            // A passed stage whose next stage is still locked unlocks that next stage at start.
            if (stageData.status == StageStatus.Pass && stageData.next != null && stageData.next.status == StageStatus.Lock)
            {
                stageData.next.unlock();
            }
        }
    }

    //=
    private void stopStage()
    {

    }

    //================passStage
    public void passStage(StageData stageData, int stageIndex, bool passed)
    {
        // The pass is recorded first so that maxPassStage already includes this stage when the
        // unlock checks below read it.
        stageDataRoot.passStage(stageData, stageIndex, passed);
        saveStage();
        // Each unlock system is checked against the highest passed stage and against this stage's
        // battle count, then all of them are saved as one module.
        foreach (UnlockSystemData data in unlockSystemDataRoot.dataList)
        {
            data.unlockByStage(maxPassStage);
            data.unlockByStageBattleCount(stageData.id, stageData.battleCount);
        }
        saveUnlockSystem();
    }

    public void saveStage()
    {
        addCacheData("stage");
    }

    public void testPassStage(int stage)
    {
        StageData stageData = stageDataRoot.datas.objectValue(stage, null);
        // Passes the stage with config.max as the index and, unlike passStage, runs no unlock
        // checks; the stage id must exist or stageData is null and this line throws.
        stageDataRoot.passStage(stageData, stageData.config.max, true);
        saveStage();
    }

    //===============SYSTEM
    public UnlockSystemDataRoot unlockSystemDataRoot
    {
        get { return DataHandler<UnlockSystemDataHandler>.Instance.dataRoot; }
    }

    //=========状态
    public void startUnlockSystem()
    {
    }

    public void stopUnlockSystem()
    {
    }

    //================save

    public void saveUnlockSystem()
    {
        addCacheData("unlockSystem");
    }


    //=================================begin user

    /** 监听UserDataRoot */
    public event System.Action changeUserDataEvent;
    public event System.Action<int> changeLevelEvent;
    public event System.Action changeExpEvent;

    /** 角色数据 */
    public UserData userData
    {
        get { return DataHandler<UserDataHandler>.Instance.dataRoot; }
    }

    private void startUser()
    {
        changeLevelEvent += onChangeLevelEvent;
    }

    private void stopUser()
    {
        changeLevelEvent -= onChangeLevelEvent;
        changeUserDataEvent = null;
        changeLevelEvent = null;
        changeExpEvent = null;
    }

    public double getNeedExp(int level)
    {
        // A level with no config entry needs 0 experience, as does any level past the last one
        // configured.
        UserLevelConfig levelConfig = userData.config.levelConfigs.objectValue(level, null);
        if (levelConfig == null)
        {
            return 0;
        }
        else
        {
            return levelConfig.needExp;
        }
    }

    /** 增加经验 */
    public void addExp(double addExp)
    {
        UserData user = userData;
        int lvl = user.userLevel;
        double exp = user.exp;
        // addExp works on copies of level and experience through ref; only when it returns true
        // are the new values stored through updateUserLevel.
        if (user.addExp(addExp, ref lvl, ref exp))
        {
            updateUserLevel(lvl, exp);
        }
        // Raised even when the level is unchanged, so experience bars refresh after every gain.
        changeExpEvent?.Invoke();
    }

    /** 更新用户数据 */
    public void updateUserLevel(int level, double exp)
    {
        UserData user = userData;
        // The old level is read before reloadLevelExp overwrites it; otherwise a level-up could
        // not be detected.
        int lastLevel = user.userLevel;
        user.reloadLevelExp(level, exp);
        // Only an increase raises changeLevelEvent; setting the same or a lower level saves
        // without notifying.
        if (lastLevel < level)
        {
            //增加升级提示
            changeLevelEvent?.Invoke(level);
        }
        saveUser();
    }

    //-------------存储
    private void saveUser()
    {
        addCacheData("user");
        changeUserDataEvent?.Invoke();
    }

    //===========update 
    /** 用户等级事件 */
    private void onChangeLevelEvent(int level)
    {
        // Each unlock system rechecks its level requirement with the new level before the unlock
        // data is saved.
        foreach (UnlockSystemData data in unlockSystemDataRoot.dataList)
        {
            data.unlockByLevel(level);
        }
        saveUnlockSystem();
    }
}
