/*
 * Keeps the local user record and runs start-up, which either registers a new user or logs in an
 * existing one. loginStart reloads the stored data. With no initial data it drops and reloads game
 * data, creates a user and raises loginEndEvent. Otherwise it marks the login, saves and raises
 * the same event. Every change to _baseData is followed by SaveCacheData, which copies it back
 * into _userData before the base class saves it.
 */
using System;
using UnityEngine;

public sealed class UserBaseDataHandler : DataHandler<UserBaseDataHandler>
{
    public event Action accountLoginOfflineEvent;
    public event Action accountForceOfflineEvent;

    public UserBaseConfig configRoot { get; private set; }
    private UserBaseData _baseData;
    public UserBaseData dataRoot => _baseData;

    public event Action loginEndEvent;

    public AccountLoginAction loginAction { get; private set; }

    public string userToken { get; private set; }
    public bool hasLogin => !string.IsNullOrEmpty(userToken);

    public string deviceId { get; private set; }
    public string imei { get; private set; }
    public string idfa { get; private set; }
    public string idfv { get; private set; }

    public override EncryptType encryptType => EncryptType.Common;

    ~UserBaseDataHandler()
    {
    }

    protected override void OnInit()
    {
        base._tableName = "userBase";


        this.configRoot = new UserBaseConfig();

        this.deviceId = Common.GenerateGlobalUniqueIdentifier();

        // The IMEI is read from Android's telephony service: slot 0 is preferred, then slot 1,
        // else "0". If any of these Java calls throws, Unity's device identifier is used instead.
        try
        {
            using AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            using AndroidJavaObject telephonyManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "phone");
            
          
            string slot0Imei = (telephonyManager.Call<string>("getImei", 0));
            string slot1Imei = (telephonyManager.Call<string>("getImei", 1));
            
            // A null or empty string counts as no IMEI in that slot.
            if (slot0Imei is not null && slot0Imei.Length>0)
            {
                imei = slot0Imei;
            }else if (slot1Imei is not null && slot1Imei.Length>0)
            {
                imei = slot1Imei;
            }
            else
            {
                imei = "0";
            }
        }
        catch (Exception)
        {
         
            imei = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }
        Debug.Log("imei.get:" + imei);
        Debug.Log($"imei:{imei}");
        Debug.Log($"idfa:{idfa}");
        Debug.Log($"idfv:{idfv}");
        Debug.Log($"this.deviceId:{this.deviceId}");

     
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        // A fresh UserBaseData is built from the just-loaded _userData, so the key set next uses
        // the loaded user's id.
        _baseData = new UserBaseData();
        _baseData.reloadData(_userData, configRoot);
        Singleton<DatabaseManager>.Instance.setSecretSourceKey(_baseData.userId);
    }


    #region Account
    public RegisterStatus registerStatus { get; private set; }
    public bool registerOpen { get; private set; }

    /// <summary>
    /// Dropping and reloading the module database comes before reloadDataByRegister, so the new
    /// user does not start on the previous user's game tables.
    /// </summary>
    private void register(bool switchAcct = false)
    {
        this.registerOpen = true;

        ConfigHandler<ModuleManager>.Instance.DropDB();
        ConfigHandler<ModuleManager>.Instance.ReloadGameData();
        _baseData.reloadDataByRegister();
        // The private tables are keyed by the new user from here on.
        Singleton<DatabaseManager>.Instance.setSecretSourceKey(_baseData.userId);
        // The full cache is written to the log only outside production.
        if (!CommonConfig.IsProduction())
        {
            Common.Log("register registerData " + JsonParse.SerializeObject(_baseData.cacheData));
        }
        SaveCacheData();
        registerEnd();
    }

    /// <summary>
    /// Marks registration finished and raises the same loginEndEvent as a normal login, so
    /// listeners handle both paths alike.
    /// </summary>
    private void registerEnd()
    {
        UnityEngine.Debug.Log("game registerEnd, call login");
        this.registerStatus = RegisterStatus.Over;
        this.afterLoginEnd();
    }

    public override void RemoveDelegate()
    {
    }

    public event Action loginStatusChangedEvent;

    #endregion

    public override void SaveCacheData()
    {
        // The copy must come first; without it the base save would store stale _userData.
        _userData = _baseData.toCacheData();
        base.SaveCacheData();
    }

    public void loginStart()
    {
        // Reloading first makes hasInitData reflect what was last saved.
        ReloadUserData();
        // A first start has no user yet: registering one also ends the login.
        if (!_baseData.hasInitData)
        {
            register();
            return;
        }
        this.login();
        this.loginEnd();
    }

    private void login()
    {
        // registerOpen stays true only from a register until the next normal login.
        registerOpen = false;

        _baseData.login();
        this.SaveCacheData();
    }

    private void loginEnd()
    {
        UnityEngine.Debug.Log("game loginEnd, call account login");
        this.afterLoginEnd();
    }

    private void afterLoginEnd()
    {
        this.loginEndEvent?.Invoke();
    }

    private void beginSwitchAccount()
    {
        // Each switch step is saved at once, so a restart sees the latest switch state.
        _baseData.beginSwitch();
        SaveCacheData();
    }

    private void endSwitchAccount()
    {
        _baseData.endSwitch();
        SaveCacheData();
    }

    /// <summary>
    /// Stamps the save time and persists it straight away.
    /// </summary>
    public void updateSaveTime()
    {
        _baseData.updateSaveTime();
        SaveCacheData();
    }

    public void updateArchiveTime()
    {
        _baseData.updateArchiveTime();
        SaveCacheData();
    }

}
