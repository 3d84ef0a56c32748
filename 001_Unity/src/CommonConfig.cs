/*
 * Central app configuration: const identifiers, keys and build environment, plus static settings
 * that can be read and changed at runtime. The env constant drives IsProduction, IsDev, IsTesting
 * and IsPreview, and through IsProduction it also sets supportTestTool when the class is first
 * initialized. ServerUrl starts empty and is filled only by InitServerUrl or one of the platform
 * init methods, so one of them must run before anything uses it. GetAppUrl and GetReviewUrl insert
 * the package name into the store URL format.
 */
using System;
using UnityEngine;

public class CommonConfig
{
    #region 第三方包名Url管理
    /*谷歌包名*/
    public const string GooglePlayPackageName = "com.brinefen.camerasimulator";

    /*苹果包名*/
    public const string IOSBundleId = "com.brinefen.camerasimulator";

    /*app名字*/
    public const string AppName = "我要拍头条";
    /*app公司*/
    public const string AppCompanyName = "BrineFen Games";
    
    public const string AppleId = "YOUR_APPLE_APP_ID"; 
    #endregion

    #region  bugly appId、appKey 多渠道区分管理 

    /*bugly管理*/
    // ios
    /**app1*/
    public const string BuglyAppIDForiOS = "YOUR_BUGLY_IOS_APP_ID"; 
    /**app1*/
    public const string BuglyAppKeyForiOS = "YOUR_BUGLY_IOS_APP_KEY";

    // android
    /**app1*/
    public const string BuglyAppIDForAndroid = "YOUR_BUGLY_ANDROID_APP_ID"; 
    /**app1*/
    public const string BuglyAppKeyForAndroid = "YOUR_BUGLY_ANDROID_APP_KEY";

    #endregion

    //特别说明: 会改变渠道标识
    public const ClientEnv env = ClientEnv.Production;

    /// <summary>
    /// 联运大渠道类型，由于谷歌上架乐可能会停，所以抽出来
    /// </summary>
    public const PartnerType partnerType = PartnerType.Cheetah;

    public const StatisticalPlatformType statType = StatisticalPlatformType.Appsflyer;

    // 资源加载方式
    public const FilePathType pathType = FilePathType.StreamingAssets;


    // 版本文件名称
    public const string VersionFileName = "VersionFile.txt";

    // 版本key
    public const string AppVersionKey = "AppVersion";

    // xxtea秘钥
    public const string XXTEAWebKey = "YOUR_XXTEA_WEB_KEY";
    public const string XXTEAGameKey = "YOUR_XXTEA_GAME_KEY";

    // 帧数
    public const int TargetFrameRate = 60;    

    public static bool DataHandlerCanUseTimer = true;

    public static string StatTestUsedTimeKey = "testUsedTime001";

    // 是否可以跳过引导
    public static bool canSkipGuide = false;
    // 是否显示fps
    public static bool canShowFPS = false;

    // 支持自动导航寻路
    public static bool supportAutoLine = true;

    // 测试界面是否显示
    public static bool TestShowUI = true;

    // 触感反馈
    public static bool TapticEngine = true;

    // 支持热更新
    public static bool supportHotUpdater = false;

    // 支持测试工具
    public static bool supportTestTool = !IsProduction();

    // 服务器 url
    public static string ServerUrl = string.Empty;

    // CDN url
    public static string CdnUrl = string.Empty;

    // 头像 url
    public static string AvatarUrl = string.Empty;

    /// <summary>
    /// Starts empty like the other URL fields; nothing in this class assigns it.
    /// </summary>
    public static string ShareDownloadUrl = string.Empty;

    // WebSocketUrl
    public static string WebSocketUrl = string.Empty;

    // 渠道码
    public static string Channel = ChannelDefine.ChannelTypeGooglePlay;

    #region 第三方链接
    // game facebook web link
    public static string GameFacebookWebUrl = "https://www.facebook.com/MergeFoood/";
    public static string GameInstagramWebUrl = "https://www.instagram.com/westthegame/";
    public static string GameAutoSubUrl = "http://www.studio.example/autosub.html";
    public static string GameTermsOfUseUrl = "http://www.studio.example/termsofuse.html";
    public static string GamePrivacyPolicyUrl = "http://www.studio.example/privacy.html";
    public static string SupportEmail = "support@studio.example";
    #endregion

    // APP版本号: major.minor.patch
    public static string app_version = "0.2.0";

    /// <summary>
    /// {0} is replaced by GooglePlayPackageName; ReviewUrl uses the same format, so GetAppUrl and
    /// GetReviewUrl return the same URL.
    /// </summary>
    public const string AppUrl = "https://play.google.com/store/apps/details?id={0}";
    public const string ReviewUrl = "https://play.google.com/store/apps/details?id={0}";

    /// <summary>
    /// Device holds one of these two values and starts as ANDROID.
    /// </summary>
    public const string DeviceANDROID = "ANDROID";
    public const string DeviceIOS = "IOS";


    /// <summary>
    /// Both platform init methods assign the same server URL, so the result does not depend on
    /// which one runs.
    /// </summary>
    public static void InitIOSServerUrl()
    {
        ServerUrl = "https://api.studio.example/json";
    }

    public static void InitAndroidServerUrl() {
        ServerUrl = "https://api.studio.example/json";
    }
    
    /// <summary>
    /// Always takes the Android path, whatever the Device field holds.
    /// </summary>
    public static void InitServerUrl() {
        InitAndroidServerUrl();
    }

    // 资源版本号: major.minor.patch
    public static string res_version = "0.1.0";

    // 区域时间
    public static int TimeZone = 0;

    // 设备 IOS/ANDROID
    public static string Device = DeviceANDROID;

    // 国服版本的渠道(手机区域是中国大陆)
    public static string MobileRegionJson = "[\"Chinese\",\"China\"]";

    // GetIPInfoURL
    public static string GetIPInfoURL = "http://freegeoip.net/json/";

    /// <summary>
    /// Compares against a const, so the result is fixed per build; with env set to Production,
    /// IsDev, IsTesting and IsPreview all return false.
    /// </summary>
    public static bool IsProduction()
    {
        return env == ClientEnv.Production;
    }

    public static bool IsDev()
    {
        return env == ClientEnv.Dev;
    }

    public static bool IsTesting()
    {
        return env == ClientEnv.Testing;
    }

    public static bool IsPreview()
    {
        return env == ClientEnv.Preview;
    }

    /// <summary>
    /// Builds the label from the enum name, e.g. GooglePlay-Production; it does not read the
    /// Channel field.
    /// </summary>
    public static string GetChannel()
    {
        return $"GooglePlay-{env}";
    }

    #region Channel Function
    public static string GetAppUrl() {
        return string.Format(AppUrl, GooglePlayPackageName);
    }

    public static string GetReviewUrl() {
        return string.Format(ReviewUrl, GooglePlayPackageName);
    }
    #endregion

    #region fileName path
    /// <summary>
    /// Asset paths relative to the project root, each ending in a slash so a file name can be
    /// appended directly.
    /// </summary>
    public static string JsonConfigPath = "Assets/CloudBundle/JsonConfig/";
    public static string JsonConfigPathEditor = "Assets/Editor/ConvertTools/JSON/";
    public static string BytesConfigPath = "Assets/CloudBundle/BytesConfig/";
    public static string LuaConfigPath = "Assets/Editor/LuaSource/";
    #endregion
}
