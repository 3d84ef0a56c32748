using System;
using System.Collections.Generic;
using FenvaDex.Union;
using UnityEngine;

public class LGSDKManager : MonoBehaviour
{
    public static string UserId = "stickfight";

    public Dictionary<string, LGRewardVideoAd> rewardAds;

    public CertWindowType popupCertWindowType;

    public int popupRemainTime;

    public CertWindowType handlerCertWindowType;

    public bool verifyPaused;
    // Use this for initialization
    public static LGSDKManager Instance { get; private set; }

    public static event Action<string, string> OnRewardedVideoCachedEvent;

    public static event Action<string, string> OnRewardedVideoLoadedEvent;

    public static event Action<string, string> OnRewardedVideoFailedEvent;

    public static event Action<string, string> OnRewardedVideoShownEvent;

    public static event Action<string, string> OnRewardedVideoClickedEvent;

    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;

    public static event Action<string, string> OnRewardedVideoReceivedRewardEvent;

    public static event Action<string, string> OnRewardedVideoClosedEvent;

    public static event Action<string, string> OnViewRenderSuccEvent;

    public static event Action<string, int, string> OnViewRenderFailEvent;

    public static event Action<string, string> OnRewardVerifyFail;

    public static event Action<LGUser> OnAccountLoginSuccess;

    public static event Action<LGSDKBaseResult> OnAccountLoginFailed;

    public string androidChannel
    {
        get;
        private set;
    }

    public LightGameSDK lightGame
    {
        get
        {
            return LightGameSDK.GetSDK();
        }
    }

    public static void InitManager()
    {
          
            var type = typeof(LGSDKManager);
            var go = new GameObject("UnityLGSDKPlugin", type);
            var instance = go.GetComponent<LGSDKManager>();
            if (Instance != instance)
            {
                Debug.LogWarning("It looks like you have the " + type.Name + " on a GameObject in your scene. Please remove the script from your scene.");
            }
  
    }
    void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                gameObject.hideFlags = HideFlags.HideInHierarchy;
               
                rewardAds = new Dictionary<string, LGRewardVideoAd>();
            }
            else
            {
                Destroy(this);
            }
        }

    void Start()
    {
        string appID = "YOUR_APP_ID";
        String appName = "我要拍头条";
        String channel = "jrtt";
        Boolean isDev = CommonConfig.IsDev();

        LightGameSDK.Init(new LightGameConfig.Builder()
      .AppID(appID)
      .AppName(appName)
      .AppCompanyName("BrineFen Games")
      .AppPrivacyTime(new PrivacyTime(2021, 1, 1), new PrivacyTime(2021, 1, 2))
      .AppCompanyRegisterAddress("示例市示例区")
      .Channel(channel)
      .Debug(isDev)
      .LoginMode(LightGameConfig.LoginMode.SLIENT)
      .ShowFailToast(false)
      .EnableFloatBall(false)
      .Build());
        LightGameSdkHelper.LightGameSDK.SetPrivacyPolicyCallback(new LGSDKManager.LGPrivacyPolicyCallback());
        androidChannel = channel;
        LightGameSdkHelper.LightGameSDK.SetAntiAddictionGlobalCallback(new LGAntiAddiGlobalCallback());

        LightGameSdkHelper.LightGameSDK.AddSdkInitCallback(new SdkInitCallback());
        ApmAgent.Init();
    }
        
    private class SdkInitCallback : ILGSdkInitCallback
    {
        public void OnInitSuccess()
        {
            FenvaDex.Union.Log.D("LightGameSdk init success");
            LightGameSDK.RequestPermissionIfNecessary();
            LGSDKManager.Instance.startAbTest();
        }

        public void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID)
        {
            LGSDKManager.Instance.startAbTest();
            Debug.LogWarningFormat("deviceID: {0}, installID: {1}, ssID: {2}, userUniqueID: {3}", deviceID, installID, ssID, userUniqueID);
        }
    }

    class LGPrivacyPolicyCallback : ILGPrivacyPolicyCallback
    {
        public string[] onUserAgree()
        {
            Debug.Log("onUserAgree");

            return new string[]{
                //读取设备码/闪屏
                "android.permission.READ_PHONE_STATE",
                //写SD卡
                "android.permission.WRITE_EXTERNAL_STORAGE",
                //读SD卡
                "android.permission.READ_EXTERNAL_STORAGE",
                //获取位置
                "android.permission.ACCESS_COARSE_LOCATION",
                "android.permission.ACCESS_FINE_LOCATION",
            };
        }
    }

    public void startAbTest()
    {
        String abv = LGLogManager.GetAbSrvVersion();
        String srvabv = LGLogManager.GetAbSrvVersion();
        String ssid = LGLogManager.GetSsid();
        Debug.LogWarningFormat("start abtest, version: {0}, srvVersion: {1}, ssid: {2}", abv, srvabv, ssid);
        String abtest = LGLogManager.GetAbConfig("shuzhi", null);
        if (!String.IsNullOrEmpty(abtest))
        {
            Global.Instance.abtest.value = abtest;
        }
        Debug.LogWarning("startAbTest value: " + Global.Instance.abtest.value);
    }


    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }


    //账号登录成功
    public void AccountOnLoginSuccess(LGUser user)
    {
        if (OnAccountLoginSuccess != null)
        {
            OnAccountLoginSuccess(user); //回调专平台登录成功的结果
        }
    }

    //账号登录失败
    public void AccountOnLoginFailed(LGSDKBaseResult result)
    {
        if (OnAccountLoginFailed != null)
        {
            OnAccountLoginFailed(result); //回调专平台登录失败的结果
        }
    }


    //游戏内更新
    void Update()
        {
            updateVerify();
        }

    //获取广告平台管理器
    public LGAdManager adManager
    {
        get
        {
            return lightGame.GetADManager();
        }
    }
    
    public AdsStatus status { get; private set; }

    public void RewardedVideoLoaded(string adSlot)
    {
        status = AdsStatus.Success;
        RewardedVideoLoadedEvent(adSlot, "loaded");
    }

    public void RewardedVideoFailed(string adSlot)
    {
        status = AdsStatus.Failed;
        RewardedVideoFailedEvent(adSlot, "loadfailed");
    }
    bool onHasAdAvailable(String adSlot)
        {
            return rewardAds.objectValue(adSlot, null) != null;
        }

        void onRequestRewardedVideo(String adSlot)
        {
        if (status == AdsStatus.Request)
        {
            RewardedVideoFailedEvent(adSlot, "loadfailed");
            return;
        }
            //广告请求参数，可配置,广告id, userid,奖励名称(rewardName)，奖励数量(rewardAmount)，模版广告宽高(默认1080, 1920)
            LGRewardVideoAdDTO rewardVideo = new LGRewardVideoAdDTO();
            rewardVideo.SetCodeID(adSlot);
            rewardVideo.SetUserID(UserId);
            rewardVideo.SetRewardName("resourceGem");
            rewardVideo.SetRewardAmount(5);
            rewardVideo.SetExtra("media_extra");
            rewardVideo.SetExpectedImageSize(new LGBaseConfigAdDTO.ExpectedImageSize(1080, 1920));
            rewardVideo.SetVideoPlayOrientation(2);
            rewardVideo.SetSupDeepLink(true);
            //内部会访问网络加载广告
            LGRewardVideoAdCallback rewardVideoListener = new LGRewardVideoAdCallback(adSlot);
            adManager.LoadRewardVideoAd(rewardVideo, rewardVideoListener);
            Singleton<StatManager>.Instance.gt_ad_request(adSlot);
            status = AdsStatus.Request;
            Debug.Log("OnRewardVideoAd " + "onRequestRewardedVideo: " + adSlot);
        }

        void onShowRewardedVideo(String adSlot, String adScene)
        {
            LGRewardVideoAd adObject = rewardAds.objectValue(adSlot, null);
            if (adObject == null)
            {
                Debug.Log("OnRewardVideoAd " + "onShowRewardedVideo no ads: " + adSlot);
                return;
            }
            adObject.ShowRewardAdWithScene(LGBURitSceneType.BURitSceneType_custom, adScene);
            Debug.Log("OnRewardVideoAd " + "onShowRewardedVideo: " + adSlot);
        }

        public void onReceiveRewardedVideo(String adSlot, LGRewardVideoAd rewardVideo)
        {
            LGRewardVideoAd rewardOld = null;
            if (this.rewardAds.TryGetValue(adSlot, out rewardOld))
            {
                this.onDisposeRewardedVideo(adSlot);
            }
            this.rewardAds[adSlot] = rewardVideo;
        }

        public void onDisposeRewardedVideo(String adSlot)
        {
            LGRewardVideoAd adObj = rewardAds.objectValue(adSlot, null);
            if (adObj == null)
            {
                return;
            }
            Debug.Log("OnRewardVideoAd " + "onDisposeRewardedVideo: " + adSlot);
            adObj.Dispose();
            adObj = null;
            rewardAds.Remove(adSlot);
        }

        public bool HasAdAvailable(string adSlot)
        {
            bool ret = false;
        
#if UNITY_ANDROID && !UNITY_EDITOR
            ret = onHasAdAvailable(adSlot);
#else
            ret = onHasAdAvailable(adSlot);
#endif
            return ret;
        }

        public void RequestRewardedVideo(string adSlot)
        {
        onRequestRewardedVideo(adSlot);
        }

        public void ShowRewardedVideo(string adSlot, string adScene)
        {
        onShowRewardedVideo(adSlot, adScene);
        }

        public void RewardedVideoCachedEvent(string adSlot, string argsJson)
        {
            if (OnRewardedVideoCachedEvent != null)
            {
                OnRewardedVideoCachedEvent(adSlot, argsJson);
            }
        }

        public void RewardedVideoLoadedEvent(string adSlot, string argsJson)
        {
            if (OnRewardedVideoLoadedEvent != null)
            {
                OnRewardedVideoLoadedEvent(adSlot, argsJson);
            }
        }

        public void RewardedVideoFailedEvent(string adSlot, string argsJson)
        {
            if (OnRewardedVideoFailedEvent != null)
            {
                OnRewardedVideoFailedEvent(adSlot, argsJson);
            }
        }

        public void RewardedVideoFailedToPlayEvent(string adSlot, string argsJson)
        {
            if (OnRewardedVideoFailedToPlayEvent != null)
            {
                OnRewardedVideoFailedToPlayEvent(adSlot, argsJson);
            }
        }

        public void RewardedVideoReceivedRewardEvent(string adSlot, string argsJson)
        {
            if (OnRewardedVideoReceivedRewardEvent != null)
            {
                OnRewardedVideoReceivedRewardEvent(adSlot, argsJson);
            }
        }

        public void RewardedVideoShownEvent(string adSlot, string argsJson)
        {
            if (OnRewardedVideoShownEvent != null)
            {
                OnRewardedVideoShownEvent(adSlot, argsJson);
            }
        }

        public void RewardedVideoClosedEvent(string adSlot, string argsJson)
        {
        if (OnRewardedVideoClosedEvent != null)
            {
            OnRewardedVideoClosedEvent(adSlot, argsJson);
            }
        }

        public void RewardedVideoClickedEvent(string adSlot, string argsJson)
        {
        if (OnRewardedVideoClickedEvent != null)
            {
            OnRewardedVideoClickedEvent(adSlot, argsJson);
            }
        }

        public void RewardedVideoOnViewRenderSuccEvent(string adSlot, string argsJson)
        {
            if (OnViewRenderSuccEvent != null)
            {
                OnViewRenderSuccEvent(adSlot, argsJson);
            }
        }

    public void RewardedVideoOnViewRenderFailEvent(string adSlot, int code, string message)
    {
        if (OnViewRenderFailEvent != null)
        {
            OnViewRenderFailEvent(adSlot, code, message);
        }
    }

    public void RewardedVideoOnRewardVerifyFail(string adSlot, string argsJson)
    {
        if (OnRewardVerifyFail != null)
        {
            OnRewardVerifyFail(adSlot, argsJson);
        }
    }

    //防沉迷回调
    public void getAntiAddictionInfo(string s)
    {
        Debug.LogFormat("example getAntiAddictionInfo:{0}", s);
        AntiaddictionInfo antiaddictionInfo = UnityEngine.JsonUtility.FromJson<AntiaddictionInfo>(s);
        Debug.Log("example antiaddictionInfo:limitType~" + antiaddictionInfo.limitType
                   + "canPlayTime~" + antiaddictionInfo.canPlayTime);

        if (antiaddictionInfo.limitType == LGAntiAddictionLimitType.LGAntiAddictionLimitTypeTimeUsed)
        {
            Debug.Log("example antiaddictionInfo:今日游戏时间用尽");
            AntiAddictionTimeUsed();
        }
        else if (antiaddictionInfo.limitType == LGAntiAddictionLimitType.LGAntiAddictionLimitTypeInLimitDuration)
        {
            Debug.Log("example antiaddictionInfo:现在是未成年人限制时间段");
            AntiAddictionInLimitDuration();
        }
        else if (antiaddictionInfo.limitType == LGAntiAddictionLimitType.LGAntiAddictionLimitTypeGuestRecreate)
        {
            Debug.Log("example antiaddictionInfo:15天内游客不得重复体验");
            AntiAddictionGuestRecreate();
        }
        else if (antiaddictionInfo.limitType == LGAntiAddictionLimitType.LGAntiAddictionLimitTypeGuestExperenceTimeUsed)
        {
            Debug.Log("example antiaddictionInfo:游客体验时长用尽");
            AntiAddictionGuestExperenceTimeUsed();
        }
        else if (antiaddictionInfo.limitType == LGAntiAddictionLimitType.LGAntiAddictionLimitTypePreReminder)
        {
            Debug.Log("example antiaddictionInfo PreReminder:游戏时长还剩" + antiaddictionInfo.canPlayTime + "min");
            AntiAddictionPreReminder(antiaddictionInfo.canPlayTime);
        }

    }

    //unity处理游戏时间用尽
    public void AntiAddictionTimeUsed()
    {
        popupCertWindowType = CertWindowType.QuitByTimeUsed;
    }

    //在游戏时间内
    public void AntiAddictionInLimitDuration()
    {
        popupCertWindowType = CertWindowType.QuitByInLimitDuration;
    }

    //游客15天之后
    public void AntiAddictionGuestRecreate()
    {
        popupCertWindowType = CertWindowType.QuitByGuestRecreate;
    }

    //游客体验时长用尽
    public void AntiAddictionGuestExperenceTimeUsed()
    {
        popupCertWindowType = CertWindowType.QuitByGuestExperenceTimeUsed;
    }

    //游戏时长还剩canPlayTime分钟
    public void AntiAddictionPreReminder(int canPlayTime)
        {

        }

        [Serializable]
        public class AntiaddictionInfo
        {
            public LGAntiAddictionLimitType limitType;
            public int canPlayTime;

        }

    //正常登录
    public void NormalLogin()
        {
            Debug.Log("LGSDKManager NormalLogin");
            lightGame.Login(new LoginCallback());
        }

        //切换账号
        public void SwitchAccount()
        {
            Debug.Log("LGSDKManager SwitchAccount");
            lightGame.SwitchAccount(new SwitchAccountCallback());
        }

        public void VisitorAccountBind()
        {
            Debug.Log("LGSDKManager VisitorAccountBind");
            lightGame.BindAccount(new AccountBindCallback());
        }

        //判断游客账号
        public bool IsVisitor()
        {
            bool isVisitor = lightGame.IsVisitor();
            Debug.Log("isVisitor:" + isVisitor);
            return isVisitor;
        }


        //实名认证成功回调
        public static event RealNameVerifiedSuccAction realNameVerifiedSuccAction;
        //实名认证失败回调
        public static event RealNameVerifiedFailAction realNameVerifiedFailAction;
        //获取玩家实名信息成功回调
        public static event Action getDeviceRealNameVerifiedSuccAction;
        //获取玩家实名信息失败回调
        public static event Action getDeviceRealNameVerifiedFailAction;
        //实名认证
        public void RealNameVerified()
        {
            lightGame.RealNameVerified(new RealNameVerifiedCallback());
        }

        //查询实名信息
        public void GetDeviceRealNameVerifiedInfo()
        {
            lightGame.GetDeviceRealNameVerifiedInfo(new DeviceRealNameVerifiedInfoCallback());
        }

        //实名认证成功
        public void RealNameVerifiedSucc(bool isAdult, string source)
        {
            RealNameVerifiedActionObject actionObject;
            actionObject = new RealNameVerifiedActionObject();
            actionObject.type = RealNameVerifiedActionObject.TypeRealNameVerifiedSucc;
            actionObject.isAdult = isAdult;
            actionObject.source = source;
            _realNameVerifiedActionObjects.Add(actionObject);
        }

        //实名认证失败
        public void RealNameVerifiedFail(LGSDKBaseResult result, string source)
        {
            RealNameVerifiedActionObject actionObject;
            actionObject = new RealNameVerifiedActionObject();
            actionObject.type = RealNameVerifiedActionObject.TypeRealNameVerifiedFail;
            actionObject.result = result;
            actionObject.source = source;
            _realNameVerifiedActionObjects.Add(actionObject);
        }

        //获取玩家实名信息成功
        public void DeviceRealNameVerifiedInfoSucc(bool isRealNameVerified, bool isAdult, string source)
        {
            if (isRealNameVerified)
            {
                RealNameVerifiedActionObject actionObject;
                actionObject = new RealNameVerifiedActionObject();
                actionObject.type = RealNameVerifiedActionObject.TypeDeviceRealNameVerifiedInfoSucc;
                actionObject.result = null;
                actionObject.source = source;
                _realNameVerifiedActionObjects.Add(actionObject);
            }
            else
            {
                RealNameVerifiedActionObject actionObject;
                actionObject = new RealNameVerifiedActionObject();
                actionObject.type = RealNameVerifiedActionObject.TypeDeviceRealNameVerifiedInfoFail;
                actionObject.result = null;
                actionObject.source = source;
                _realNameVerifiedActionObjects.Add(actionObject);
            }
        }

        //获取玩家实名信息失败
        public void DeviceRealNameVerifiedInfoFail(LGSDKBaseResult result, string source)
        {
            RealNameVerifiedActionObject actionObject;
            actionObject = new RealNameVerifiedActionObject();
            actionObject.type = RealNameVerifiedActionObject.TypeDeviceRealNameVerifiedInfoFail;
            actionObject.result = null;
            actionObject.source = source;
            _realNameVerifiedActionObjects.Add(actionObject);
        }


        private List<RealNameVerifiedActionObject>_realNameVerifiedActionObjects = new List<RealNameVerifiedActionObject>();
        private void updateVerify()
        {
            if (_realNameVerifiedActionObjects.Count < 1)
            {
                return;
            }
            else
            {
                foreach (var actionObject in _realNameVerifiedActionObjects)
                {
                    // 0~实名认证成功；1~实名认证失败；2~获取玩家实名信息成功；3~获取玩家实名信息失败
                    if (actionObject.type == RealNameVerifiedActionObject.TypeRealNameVerifiedSucc)
                    {
                        if (realNameVerifiedSuccAction != null)
                        {
                            realNameVerifiedSuccAction(actionObject.isAdult);
                        }
                    }
                    else if (actionObject.type == RealNameVerifiedActionObject.TypeRealNameVerifiedFail)
                    {
                        if (realNameVerifiedFailAction != null)
                        {
                            realNameVerifiedFailAction();
                        }
                    }
                    else if (actionObject.type == RealNameVerifiedActionObject.TypeDeviceRealNameVerifiedInfoSucc)
                    {
                        if (getDeviceRealNameVerifiedSuccAction != null)
                        {
                            getDeviceRealNameVerifiedSuccAction();
                        }
                    }
                    else if (actionObject.type == RealNameVerifiedActionObject.TypeDeviceRealNameVerifiedInfoFail)
                    {
                        if (getDeviceRealNameVerifiedFailAction != null)
                        {
                            getDeviceRealNameVerifiedFailAction();
                        }
                    }
                }
                _realNameVerifiedActionObjects.Clear();
            }
        }


}
