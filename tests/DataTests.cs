/*
 * Checks player data storage, config loading, start-up and the resource economy, mostly through
 * EducationData after Start has run LoadGameData and then preload. Saved reads playerprefs.json
 * under DataPath, where each table is a JSON string inside the outer JSON object, so the file is
 * parsed twice. Values such as 30 energy, 100 gold, 10 gem and the level thresholds come from the
 * loaded configs and the fresh save. Tests that write data advance Frames, call lateUpdate or send
 * focus loss before reading the file, and Restart with a copied prefs file checks that progress
 * survives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Player data (issue 4): storage, configs, start-up and the economy behind EducationData.</summary>
public class DataTests : GameTest
{
    static ModuleManager Modules => ConfigHandler<ModuleManager>.Instance;

    string PrefsFile => Path.Combine(DataPath, "playerprefs.json");

    /// <summary>A table as the prefs file on disk holds it.</summary>
    Dictionary<string, object> Saved(string table) => JsonParse.DeserializeObject<Dictionary<string, object>>(
        JsonParse.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(PrefsFile)).stringValue(table));

    /// <summary>The loading window's start-up, then the facade the education screen builds.</summary>
    static EducationData Start()
    {
        // Configs and user data load before preload builds the facade, which is the order the
        // loading window uses.
        Modules.LoadGameData();
        var data = new EducationData();
        data.preload();
        return data;
    }

    [Fact]
    public void StoreKeepsPlainCommonAndPrivateTablesAndFlushesOncePerFrameOrOnFocusLoss()
    {
        // Writes made a frame after start-up are not on disk yet; one frame later they appear
        // together with lastLoginTime from login.
        Start();
        Frames(1);
        Common.SetStringToUserDefaults("on", "Music");
        DataHandler<ShopDataHandler>.Instance.SetUserData("bought", 2);
        Assert.DoesNotContain("Music", File.ReadAllText(PrefsFile));
        Frames(1);
        Assert.Equal("on", Saved("userDefaults").stringValue("Music"));
        Assert.Equal(2, Saved("shop").intValue("bought"));
        Assert.NotEqual(0, Saved("userBase").intValue("lastLoginTime"));

        // Focus loss writes at once, with no frame needed, so the archive time is already on disk.
        DataHandler<UserBaseDataHandler>.Instance.updateArchiveTime();
        EngineHost.SendApplicationFocus(false);
        Assert.NotEqual(0, Saved("userBase").intValue("archiveTime"));

        // Reloading the shop table from storage returns the saved 2 as the string "2".
        DataHandler<ShopDataHandler>.Instance.ReloadUserData();
        Assert.Equal("2", DataHandler<ShopDataHandler>.Instance.GetUserDataString("bought"));

        // Clearing by prefix empties the tables named with the prefix, and only those.
        DataHandler<ShopDataHandler>.Instance.hasTableExtraPrefix = true;
        DataHandler<StageDataHandler>.Instance.hasConfigExtraPrefix = true;
        // Only the shop carries the table prefix, so clearing empties the shop table; the stage
        // table, whose handler has only the config prefix, must keep its text.
        string stage = PlayerPrefs.GetString("stage");
        Modules.ClearGameDataByPrefix();
        DataHandler<ShopDataHandler>.Instance.ReloadUserData();
        Assert.Null(DataHandler<ShopDataHandler>.Instance.GetUserDataString("bought"));
        Assert.Equal(stage, PlayerPrefs.GetString("stage"));
    }

    [Fact]
    public void SqliteBackendSetsGetsRemovesClearsDropsAndExports()
    {
        // Setting a key twice keeps the last value, and removing a key reads back as null.
        // exportDB lists what remains and clearDB empties it. After dropDB the later value is also
        // gone, and the file exists at .data/db/game.db once the database is closed.
        var db = new DatabaseAccess(DBType.Sqlite);
        db.openDB();
        db.setValue("a", "1");
        db.setValue("b", "2");
        db.setValue("a", "3");
        Assert.Equal("3", db.getValue("a"));
        db.removeValue("b");
        Assert.Null(db.getValue("b"));
        Assert.Equal(new Dictionary<string, object> { ["a"] = "3" }, db.exportDB());
        db.clearDB();
        Assert.Empty(db.exportDB());
        db.setValue("c", "4");
        db.dropDB();
        Assert.Null(db.getValue("c"));
        db.closeDB();
        Assert.True(File.Exists(Path.Combine(DataPath, ".data/db/game.db")));
    }

    [Fact]
    public void ModuleListRegistersHandlersThatLoadJsonAndProtobufConfigs()
    {
        // Async loading is turned off before the module list is registered.
        Modules.loadAsync = false;
        Modules.LoadConfig();
        // userBase is the first data module registered, and the cost entry is the CostDataHandler
        // singleton.
        Assert.Equal("userBase", Modules.moduleDatas.Keys.First());
        Assert.Contains("stage", Modules.moduleDatas.Keys);
        Assert.Same(ConfigHandler<CostDataHandler>.Instance, Modules.moduleConfigs["cost"]);
        foreach (IConfigHandler handler in Modules.moduleConfigs.Values)
        {
            handler.LoadConfig();
            Assert.True(handler.configLoaded);
        }

        // These numbers come from the bundled configs: three stages, two create configs in stage
        // 1, and an energy-switch limit of 3.
        Assert.Equal(3, DataHandler<StageDataHandler>.Instance.configRoot.maxStage);
        Assert.Equal(2, DataHandler<StageDataHandler>.Instance.configRoot.configs[1].creatConfigs.Count);
        Assert.Equal("building", ConfigHandler<BuildingDataHandler>.Instance.configRoot.buildingConfigs[1].anime);
        Assert.Equal("human", DataHandler<HumanDataHandler>.Instance.configRoot.humanConfigs[3].baseConfig.anime);
        Assert.Equal(3, DataHandler<AccountDataHandler>.Instance.configRoot.switchConfig.limit);
        // Cost 2 is 50 gold, reward 4 lists gold, gem and exp in that order, and an unknown cost
        // id throws KeyNotFoundException.
        ObjectKeyCount cost = ConfigHandler<CostDataHandler>.Instance.GetFirstCost(2);
        Assert.Equal(("gold", 50d), (cost.Key, cost.Count));
        Assert.Equal(new[] { "gold", "gem", "exp" }, ConfigHandler<RewardDataHandler>.Instance.GetRewardList(4).Select(r => r.Key));
        Assert.Throws<KeyNotFoundException>(() => ConfigHandler<CostDataHandler>.Instance.GetCostConfig(99));
    }

    [Fact]
    public void StartUpLoadsConfigsThenLogsInThenLoadsTheModules()
    {
        var user = DataHandler<UserBaseDataHandler>.Instance;
        var configsLoadedAtLogin = new List<bool>();
        // Records, when login ends, whether every config has loaded; a single true shows that
        // login ran once and only after the configs.
        Action onLogin = () => configsLoadedAtLogin.Add(Modules.moduleConfigs.Values.All(c => c.configLoaded));
        user.loginEndEvent += onLogin;
        // The handler is a shared singleton, so the listener is removed in finally even if an
        // assertion fails.
        try
        {
            EducationData data = Start();
            Assert.Equal(new[] { true }, configsLoadedAtLogin);
            Assert.Equal(RegisterStatus.Over, user.registerStatus);
            // A new user gets an id of 32 lowercase hex characters, a login time within two
            // seconds of NTP time, level 1, 30 energy, 100 gold and the app version in user
            // defaults.
            Assert.Matches("^[0-9a-f]{32}$", user.dataRoot.userId);
            Assert.InRange(user.dataRoot.lastLoginTime, NTPManger.Instance.time - 2, NTPManger.Instance.time);
            Assert.Equal(1, data.userData.userLevel);
            Assert.Equal(30, data.totalEnergy);
            Assert.Equal(100, data.totalGold);
            Assert.Equal(Application.version, Common.StringFromUserDefaults("AppVersion"));
        }
        finally
        {
            user.loginEndEvent -= onLogin;
        }
    }

    [Fact]
    public void ExperienceCarriesOverSeveralLevelsAndStopsAtTheTop()
    {
        EducationData data = Start();
        var levels = new List<int>();
        // Fires once per level change, with the new level: 80 exp does not level, and the 350 that
        // follows jumps from 1 straight to 3, so only 3 is recorded.
        data.changeLevelEvent += levels.Add;
        data.addExp(80);
        data.addExp(350);
        // Level 1 needs 100 (see the 150-exp restart test), so 430 - 100 - 200 = 130 left at level
        // 3, whose need is 300.
        Assert.Equal((3, 130d), (data.userData.userLevel, data.userData.exp));
        Assert.Equal(new[] { 3 }, levels);
        Assert.Equal("130/300", data.userData.expProgressString);
        // A huge grant stops at level 5, the top, which needs 500.
        data.addExp(100000);
        Assert.Equal(5, data.userData.userLevel);
        Assert.Equal(500, data.getNeedExp(5));
    }

    [Fact]
    public void EnergyIsSpentCappedByLevelRegainedOverTimeAndRefilledByAds()
    {
        EducationData data = Start();
        // 30 - 25 = 5 left, so spending 6 fails, is not enough, and lacks 1.
        Assert.True(data.expendEnergyCount(25));
        Assert.False(data.expendEnergyCount(6));
        Assert.Equal((false, 1d), (data.checkEnergyEnough(6), data.getEnergyLackCount(6)));

        EnergyDataRoot root = DataHandler<EnergyDataHandler>.Instance.dataRoot;
        int now = NTPManger.Instance.time;
        Assert.True(root.updateByNtpTime(now));
        Assert.Equal(5, data.totalEnergy);
        // At 300 s a point, 950 s gives three points (5 to 8) and 50 s toward the next, leaving
        // 250.
        Assert.True(root.updateByNtpTime(now + 300 + 650));
        Assert.Equal(8, data.totalEnergy);
        Assert.Equal(250, data.energyData.refreshRemainTime);
        // A long gap refills only to the cap of 30.
        root.updateByNtpTime(now + 100000);
        Assert.Equal(30, data.totalEnergy);

        // 100 exp lifts level 1 to 2, and the level-up adds 2 energy, making 32.
        data.addExp(100);
        Assert.Equal(32, data.totalEnergy);

        EnergyAddData ads = data.energyAddData;
        // An ad grant adds 5 energy and uses one of the ad count; the next zero-time refresh
        // restores it to 3.
        data.addEnergyByAddData(ads);
        Assert.Equal((37, 2), (data.totalEnergy, ads.remainAdsCount));
        Assert.True(ads.updateByNtpTime(NTPManger.nextZeroTime(now + 100000, 1)));
        Assert.Equal(3, ads.remainAdsCount);

        bool reached = false;
        data.energyData.resourceReachLimitEvent += () => reached = true;
        // Adding past the limit fires the reach-limit event and clamps the total at 2000.
        data.addEnergy(5000);
        Assert.True(reached);
        Assert.Equal(2000, data.totalEnergy);
        // lateUpdate plus a frame save the value, so a fresh Start after Restart reads 2000 back.
        data.lateUpdate(0);
        Frames(1);
        Restart();
        Assert.Equal(2000, Start().totalEnergy);
    }

    [Fact]
    public void GoldAndGemNeverGoBelowZeroAndStopAtTheirLimit()
    {
        EducationData data = Start();
        var changed = new List<int>();
        data.changeResourceEvent += changed.Add;
        data.addGold(50);
        // Gold goes from 100 + 50 = 150 down to 0, not negative, on a cost of 500; 100 gold is
        // then lacking.
        data.costGold(500);
        Assert.Equal(0, data.totalGold);
        data.addGem(20000);
        data.costGem(10);
        Assert.Equal((true, false, 100d), (data.checkGemEnough(20000), data.checkGoldEnough(100), data.getGoldLackCount(100)));
        // The event carries the resource id: two gold changes (1) and then two gem changes (2).
        Assert.Equal(new[] { 1, 1, 2, 2 }, changed);
        // Cost 2 is 50 gold, so it fails at 0 gold and passes once 60 is added.
        Assert.Equal(ServerErrorCode.RESOURCE_NOT_ENOUGH, ConfigHandler<ObjectDataHandler>.Instance.CheckEnough(2));
        data.addGold(60);
        Assert.Equal(ServerErrorCode.Success, ConfigHandler<ObjectDataHandler>.Instance.CheckEnough(2));

        // A config with a limit of 50 caps a reload of 80 at 50, and id 2 maps to the key gem.
        var capped = new ResourceConfig();
        capped.initialize(JsonParse.DeserializeObject<Dictionary<string, object>>("{\"id\":2,\"count\":40,\"limit\":50}"));
        var gem = new ResourceData();
        gem.reloadByConfig(capped);
        gem.reloadCount(80);
        Assert.Equal((50d, "gem"), (gem.count, gem.objectConfig.Key));
    }

    [Fact]
    public void RewardsCreditGoldGemAndExperience()
    {
        EducationData data = Start();
        // From 100 gold, 10 gem and level 1: reward 4 gives 200 gold, 10 gem and 150 exp, which is
        // level 2 with 50 exp.
        data.claimRewardId(4);
        Assert.Equal((300d, 20d, 2, 50d), (data.totalGold, data.totalGem, data.userData.userLevel, data.userData.exp));
        // Reward list 3 adds 5 gem (20 to 25); claiming id 3 with these parameters takes the 5
        // back off.
        data.claimRewardList(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(3));
        Assert.Equal(25, data.totalGem);
        data.claimRewardIdByParamters(3, new ClaimRewardParameters(false));
        Assert.Equal(20, data.totalGem);
    }

    [Fact]
    public void PassingAStageUnlocksTheNextAndEveryBattleCounts()
    {
        EducationData data = Start();
        Assert.Equal(new[] { StageStatus.Unlock, StageStatus.Lock, StageStatus.Lock }, data.stageDataRoot.dataList.Select(s => s.status));
        Assert.Equal(1, data.currentStage);

        // A lost battle still counts in battleCount but passes nothing, so maxPassStage stays 0.
        data.passStage(data.firstStageData, 1, false);
        Assert.Equal((0, 1, StageStatus.Unlock), (data.maxPassStage, data.firstStageData.battleCount, data.firstStageData.status));
        // A win sets maxPassStage to 1 and moves currentStage to 2, which becomes Unlock.
        data.passStage(data.firstStageData, 3, true);
        Assert.Equal((1, 2, 2, 3), (data.maxPassStage, data.currentStage, data.firstStageData.battleCount, data.firstStageData.index));
        Assert.Equal(StageStatus.Unlock, data.currentStageData.status);
    }

    [Fact]
    public void SystemsUnlockByLevelStageAndBattleCount()
    {
        EducationData data = Start();
        var unlocked = new List<string>();
        foreach (UnlockSystemData system in data.unlockSystemDataRoot.dataList)
        {
            system.unlockSystemAction += unlocked.Add;
        }
        // Reaching level 2 unlocks energyAdd.
        data.addExp(100);
        Assert.Equal(new[] { "energyAdd" }, unlocked);
        data.passStage(data.firstStageData, 1, true);
        data.passStage(data.firstStageData, 1, true);
        data.passStage(data.firstStageData, 1, true);
        // The third battle on stage 1 unlocks photoRecord, and each system reports its unlock
        // once.
        Assert.Equal(new[] { "energyAdd", "photoRecord" }, unlocked);
        // Passing stage 2 unlocks shop.
        data.passStage(data.currentStageData, 1, true);
        Assert.Equal(new[] { "energyAdd", "photoRecord", "shop" }, unlocked);
        Assert.All(data.unlockSystemDataRoot.dataList, s => Assert.True(s.isUnlock));
    }

    [Fact]
    public void AccountSwitchesAreLimitedUntilTheRefreshTime()
    {
        Start();
        var account = DataHandler<AccountDataHandler>.Instance;
        // With a limit of 3, two switches leave the last chance, and the third closes switching;
        // the count of 3 is saved in the account table.
        account.addSwitchCount();
        account.addSwitchCount();
        Assert.True(account.dataRoot.lastSwitchChance);
        account.addSwitchCount();
        Assert.False(account.dataRoot.canSwitch);
        Assert.Contains("\"count\":3", PlayerPrefs.GetString("account"));
        // A new limit from the config reaches the switch data already loaded.
        account.updateByConfig(new Dictionary<string, object> { ["switch"] = new Dictionary<string, object> { ["limit"] = 4 } });
        Assert.True(account.dataRoot.lastSwitchChance);
        Assert.True(account.dataRoot.canSwitch);

        // The refresh target is today's zero timestamp: one second before it nothing changes, and
        // at it switching reopens and the target moves to the following zero time.
        int target = account.dataRoot.switchData.refreshTimeObject.targetTime;
        Assert.Equal(NTPManger.Instance.ZeroTimeStamp, target);
        Assert.False(account.dataRoot.updateByNtpTime(target - 1));
        Assert.True(account.dataRoot.updateByNtpTime(target));
        Assert.True(account.dataRoot.canSwitch);
        Assert.Equal(NTPManger.nextZeroTime(target, 1), account.dataRoot.switchData.refreshTimeObject.targetTime);
    }

    [Fact]
    public void UpgradeFormulasAndModifierStacking()
    {
        var config = new UnitValueConfig();
        config.initialize(JsonParse.DeserializeObject<Dictionary<string, object>>(
            "{\"effect\":{\"base\":[{\"min\":10,\"max\":20,\"weight\":5},{\"min\":30,\"max\":40}],\"extra\":[2,3]}," +
            "\"cost\":{\"base\":100,\"extra\":[2]},\"level\":1}"));
        // 100 at level 1 and 400 at level 3, with a level-3 total of 300, match a cost that
        // doubles per level with the total summing levels 1 and 2 (100 + 200).
        Assert.Equal((100d, 400d, 300d), (config.getCost(1), config.getCost(3), config.getTotalCostByLevel(3)));
        Assert.Equal((20d, 28d), (config.getEffect(1), config.getEffect(4)));
        var range = new UnitBaseRangeData();
        range.initialize(1, 0.5f, 0, 0);
        Assert.Equal(35 + 2, config.getEffect(2, config.effect, range));
        Assert.Equal((42d, 12d), (config.getMaxEffect(2, config.effect), config.getMinEffect(2, config.effect)));
        Assert.Equal(5, config.effect.baseValues[0].weight);

        var extras = JsonParse.DeserializeObject<Dictionary<string, object>>("{\"extra\":[2,3]}");
        Assert.Equal(54, new UnitBaseConfig(extras, UnitCalculate.EffectMultiplyPow).getExtraValue(4));
        Assert.Equal(3, new UnitBaseConfig(extras, UnitCalculate.EffectMultiplyPowExtra).getExtraValue(4));

        // Rates are kept per source name, and clear puts the result back to 1.
        var speed = new UnitPropertyObject();
        speed.setBaseRate("skill", 2);
        speed.setBaseRate("item", 0.5);
        speed.setBaseRate("item", 1, true);
        Assert.Equal(3f, speed.result);
        speed.clear();
        Assert.Equal(1f, speed.result);
        // The same key replaces its value, so the sum is the base 1 plus 4, giving 5 and not 7;
        // And over true, true and false gives false.
        var sum = new MultiplyObjectByInt(1, UnitCalculate.Add);
        sum.set("a", 2);
        sum.set("a", 4);
        var all = new MultiplyObjectByBool(true, UnitCalculate.And);
        all.set("a", true);
        all.set("b", false);
        Assert.Equal((5, false), (sum.result, all.result));
    }

    [Fact]
    public void ProgressSurvivesARestartAndTheTestResetEmptiesIt()
    {
        EducationData data = Start();
        // Level 2 with 50 exp; gold 123; gem 14; energy 30 - 7 + 2 from the level-up = 25; stage 1
        // passed.
        data.addExp(150);
        data.addGold(23);
        data.addGem(4);
        data.expendEnergyCount(7);
        data.passStage(data.firstStageData, 2, true);
        data.lateUpdate(0);
        Frames(1);
        string userId = DataHandler<UserBaseDataHandler>.Instance.dataRoot.userId;

        // The save is copied into a temp folder that becomes the persistent data path, so the
        // restart reads exactly this file.
        string next = Directory.CreateTempSubdirectory("game-test").FullName;
        File.Copy(PrefsFile, Path.Combine(next, "playerprefs.json"));
        Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, next);
        Restart();
        data = Start();
        Assert.Equal((2, 50d, 25, 123d, 14d), (data.userData.userLevel, data.userData.exp, data.totalEnergy, data.totalGold, data.totalGem));
        Assert.Equal((1, 2), (data.maxPassStage, data.currentStage));
        // userBase keeps the same user id across the restart.
        Assert.Equal(userId, DataHandler<UserBaseDataHandler>.Instance.dataRoot.userId);

        // Every table except userBase is reset and reloaded, so the data object now shows level 1,
        // 100 gold and stage 1.
        foreach (var module in Modules.moduleDatas.Where(m => m.Key != "userBase"))
        {
            module.Value.SetUserDataTable();
        }
        Modules.ReloadGameData();
        Assert.Equal((1, 100d, 1), (data.userData.userLevel, data.totalGold, data.currentStage));
        Directory.Delete(next, true);
    }

    [Fact]
    public void AnUnreadableTableStartsAfreshAndIsRewritten()
    {
        Start();
        // Invalid JSON in the stage table falls back to defaults, with the first stage Unlock, and
        // an empty JSON object is written back.
        PlayerPrefs.SetString("stage", "{not json");
        DataHandler<StageDataHandler>.Instance.ReloadUserData();
        Assert.Equal(StageStatus.Unlock, DataHandler<StageDataHandler>.Instance.dataRoot.datas[1].status);
        Assert.Equal("{}", PlayerPrefs.GetString("stage"));
    }
}
