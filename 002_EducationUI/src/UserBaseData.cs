/*
 * Holds a player's base profile (id, avatar, name, times, flags, status) together with the linked
 * account record. Data comes from one of three sources. reloadDataByConfig leaves userId empty, so
 * hasInitData is false. reloadDataByData reads each field from the saved dictionary with defaults.
 * reloadDataByRegister builds a fresh profile with a generated id. Setters change fields only in
 * memory; toCacheData writes them back under the same keys that are read on load, and the bind
 * record sits under "bind".
 */
using System.Collections.Generic;
using UnityEngine;

public class UserBaseConfig : UnitConfig
{
    public UserBindConfig userBindConfig { get; private set; }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        // A new UserBindConfig is created on every initialize, replacing any previous one.
        userBindConfig = new UserBindConfig();
    }
}

public class GameBaseUserStatus
{
    /// <summary>
    /// Values held in status: normal outside account switching, and switched between beginSwitch
    /// and endSwitch.
    /// </summary>
    public const int normal = 0;
    public const int switched = 1;
}

public class UserBaseData : UnitSimpleData<UserBaseConfig>
{
    public string userId { get; protected set; }//玩家ID
    public const string DefaultAvatarId = "1";
    public string avatar { get; protected set; }//头像ID
    public int lastLoginTime { get; protected set; }//上次登录时间
    public int updateTime { get; private set;}//更新时间
    public int archiveTime { get; private set; }//归档时间
    public string env { get; private set; }//环境
    public string country { get; private set; }//国家
    public string showName { get; private set; }//显示昵称
    public bool modifiedShowName { get; private set; }//修改过显示昵称
    public double usedTime { get; private set; }//已进行游戏时间
    public double testUsedTime{ get; private set; }//只测试用 用于版本个版本的
    public int registerTime { get; private set; }//注册时间
    public bool isRealNameVerified { get; private set; }//实名认证
    public bool levelBindNoticed { get; private set; }//第一次绑定帐号的提示 是否已完成
    public bool endlessBindNoticed { get; private set; }//第一次绑定帐号的提示 是否已完成
    public int status { get; private set; }//当前玩家所处的大的状态，正常，切换帐号中
    public UserBindData bindData { get;private set;}//绑定账号数据

    /// <summary>
    /// Each read calls toCCRandomIndex(999) again, so two reads may differ; the shown number is
    /// that result plus 9999.
    /// </summary>
    public string initShowName { get { return string.Format(Common.LocalizedStringForKey("练武奇才{0}"), IntConvert.toCCRandomIndex(999) + 9999); } }
    public bool hasInitData { get { return !string.IsNullOrEmpty(userId); } }
    public bool hasBindAccount { get { return bindData.hasBind; } }
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        userId = string.Empty;
        // Passing null builds the bind record from no saved values; bindData is set anew here as
        // well.
        loadBindData(null, "bind", new UserBindConfig());
    }
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        userId = DictionaryConvert.stringValue(parameters, "userId", string.Empty);
        avatar = DictionaryConvert.stringValue(parameters, "avatar", DefaultAvatarId);
        // Missing time fields default to the current NTP time rather than zero.
        lastLoginTime = DictionaryConvert.intValue(parameters, "lastLoginTime", NTPManger.Instance.time);
        updateTime = DictionaryConvert.intValue(parameters, "updateTime", NTPManger.Instance.time);
        archiveTime = DictionaryConvert.intValue(parameters, "archiveTime", 0);
        env = DictionaryConvert.stringValue(parameters, "env", ClientEnv.Normal.ToString());
        country = DictionaryConvert.stringValue(parameters, "country");
        showName = DictionaryConvert.stringValue(parameters, "showName", initShowName);
        modifiedShowName = DictionaryConvert.boolValue(parameters, "modifiedShowName");
        usedTime = DictionaryConvert.doubleValue(parameters, "usedTime");
        // The test time uses a key hashed from a constant plus the app version, so each version
        // reads its own value and a new version starts from the missing-key default.
        var testUsedTimeKey = StringConvert.SHA1(CommonConfig.StatTestUsedTimeKey + Application.version);
        testUsedTime = DictionaryConvert.doubleValue(parameters, testUsedTimeKey);
        registerTime = DictionaryConvert.intValue(parameters, "registerTime");
        status = DictionaryConvert.intValue(parameters, "status");
        isRealNameVerified = DictionaryConvert.boolValue(parameters, "isRealNameVerified");
        endlessBindNoticed = DictionaryConvert.boolValue(parameters, "endlessBindNoticed");
        levelBindNoticed = DictionaryConvert.boolValue(parameters, "levelBindNoticed");
        // Rebuilds bindData from the nested "bind" dictionary and writes it back into cacheData.
        loadBindData(parameters, "bind", new UserBindConfig());
    }

    public void reloadDataByRegister()
    {
        // Fields are reset first, then updateValue runs on the finished state.
        reloadDataOverByRegister();
        updateValue();
    }
    public void reloadDataOverByRegister()
    {
        userId = generateUserId();
        avatar = DefaultAvatarId;
        lastLoginTime = NTPManger.Instance.time;
        updateTime = NTPManger.Instance.time;
        archiveTime = 0;
        env = ClientEnv.Normal.ToString();
        country = country;
        showName = initShowName;
        modifiedShowName = false;
        usedTime = 0;
        testUsedTime = 0;
        registerTime = NTPManger.Instance.time;
        status = GameBaseUserStatus.normal;
        isRealNameVerified = false;
        endlessBindNoticed = false;
        levelBindNoticed = false;
    }
    protected override void updateValue()
    {
        base.updateValue();

        Debug.Log("GameBaseUserData updateValue: " + userId);
    }

    public void login()
    {
        lastLoginTime = NTPManger.Instance.time;
    }

    /// <summary>
    /// The account fields go to bindData, while the verification flag stays on this profile.
    /// </summary>
    public void updateAccount(string accountId, string accountName,string accountType,int subType,bool isRealNameVerified)
    {
        bindData.updateAccount(accountId, accountName,accountType, subType);
        this.isRealNameVerified = isRealNameVerified;
    }

    public void updateAvatar(int avatarId)
    {
        avatar = avatarId.ToString();
    }

    public void updateShowName(string showName)
    {
        this.showName = showName;
        modifiedShowName = true;
    }

    public void updateUsedTime(double time)
    {
        // Adds the same amount to both the total and the per-version test time.
        usedTime += time;
        testUsedTime += time;
    }

    /// <summary>
    /// The save time advances only when the NTP time is marked effective; otherwise the old value
    /// stays.
    /// </summary>
    public void updateSaveTime()
    {
        if(NTPManger.Instance.isEffective)
        {
            updateTime = NTPManger.Instance.time;
        }
    }

    public void updateArchiveTime()
    {
        archiveTime = NTPManger.Instance.time;
    }
    public void updateEndlessBind()
    {
        endlessBindNoticed = true;
    }
    public void updateLevelBind()
    {
        levelBindNoticed = true;
    }
    private string generateUserId()
    {
        // The id is the MD5 of a unique identifier, the current NTP time and a random index
        // concatenated together.
        return StringConvert.MD5(string.Concat(Common.GenerateGlobalUniqueIdentifier(),NTPManger.Instance.time,IntConvert.toCCRandomIndex(999999)));
    }


    //处理绑定数据
    //加载数据
    private void loadBindData(Dictionary<string, object> parameters, string key, UserBindConfig bindConfig)
    {
        Dictionary<string, object> bindParameters = DictionaryConvert.dictionaryValue(parameters, key);
        bindData = new UserBindData();
        bindData.reloadData(bindParameters, bindConfig);
        // Keeps cacheData["bind"] in step with the new bind record right after it is built.
        cacheUserData(key);
    }

    public void beginSwitch()
    {
        status = GameBaseUserStatus.switched;
    }

    public void endSwitch()
    {
        status = GameBaseUserStatus.normal;
    }

    public void cacheUserData(string key)
    {
        // Replaces the entry with whatever bindData.toCacheData returns.
        cacheData[key] = bindData.toCacheData();
    }
    // toCacheData
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["userId"] = userId;
        cacheData["avatar"] = avatar;
        cacheData["lastLoginTime"] = lastLoginTime;
        cacheData["updateTime"] = updateTime;
        cacheData["archiveTime"] = archiveTime;
        cacheData["env"] = env;
        cacheData["country"] = country;
        cacheData["showName"] = showName;
        cacheData["modifiedShowName"] = modifiedShowName;
        cacheData["usedTime"] = usedTime;

        // Must match the key computed in reloadDataByData, or the saved test time is not found on
        // the next load.
        var testUsedTimeKey = StringConvert.SHA1(CommonConfig.StatTestUsedTimeKey + Application.version);
        cacheData[testUsedTimeKey] = testUsedTime;
        cacheData["registerTime"] = registerTime;
        cacheData["status"] = status;


        cacheData["isRealNameVerified"] = isRealNameVerified;
        cacheData["endlessBindNoticed"] = endlessBindNoticed;
        cacheData["levelBindNoticed"] = levelBindNoticed;
        bindData.toCacheData();
        return base.toCacheData();
    }
}
