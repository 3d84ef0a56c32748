/*
 * Turns SDK callbacks for rewarded-video ads, app downloads, login, account switching and binding,
 * and real-name verification into calls on the LGSDKManager singleton, logging each event. Reward
 * and download callbacks keep the ad slot they were created for and pass it with each event.
 * Login, switch-account and bind results all go to the same AccountOnLoginSuccess and
 * AccountOnLoginFailed handlers, and the verification callbacks tag their reports with a "normal"
 * or "device" source string.
 */
using FenvaDex.Union;
using UnityEngine;

public sealed class LGRewardAdInteractionCallback : ILGRewardAdInteractionCallback {

    /// <summary>
    /// Set by OnVideoComplete and consumed by OnAdClose, tying the end of playback to the reward
    /// given at close.
    /// </summary>
    public bool playSuccess { get; private set; }

    public string adSlot { get; private set; }

    public LGRewardAdInteractionCallback (string adSlot) {
        this.adSlot = adSlot;
    }

    /**
     * 广告展示回调
     */
    public void OnAdShow () {
        Debug.Log ("OnRewardVideoAd show: " + adSlot);
        LGSDKManager.Instance.RewardedVideoShownEvent (adSlot, "shown");
    }
    /**
     * 广告点击回调
     */
    public void OnAdVideoBarClick () {
        Debug.Log ("OnRewardVideoAd bar click: " + adSlot);
        LGSDKManager.Instance.RewardedVideoClickedEvent (adSlot, "click");
    }
    /**
     * 广告关闭回调
     */
    public void OnAdClose () {
        Debug.Log ("OnRewardVideoAd close: " + adSlot);

        // The reward event fires only if playback completed, and clearing the flag means one
        // completion yields one reward; a video closed early skips it.
        if (playSuccess) {
            playSuccess = false;
            // 如下仅为示例，发放奖励应该以服务端为准，开发者可以轮训自己服务端的奖励发放接口或者根据返回的 verifyInfo，请求自己服务器发放奖励接口
            LGSDKManager.Instance.RewardedVideoReceivedRewardEvent (adSlot, "rewarded");
        }

        // For every close, rewarded or not, onDisposeRewardedVideo is called before
        // RewardedVideoClosedEvent.
        LGSDKManager.Instance.onDisposeRewardedVideo (adSlot);
        LGSDKManager.Instance.RewardedVideoClosedEvent (adSlot, "closed");
    }

    public void OnVideoComplete () {
        Debug.Log ("OnRewardVideoAd complete: " + adSlot);
        playSuccess = true;
    }

    /// <summary>
    /// An error only reports the failure and leaves playSuccess unchanged.
    /// </summary>
    public void OnVideoError () {
        Debug.LogError ("OnRewardVideoAd error: " + adSlot);
        LGSDKManager.Instance.RewardedVideoFailedToPlayEvent (adSlot, "failedToPlay");
    }

    public void OnRewardVerify (bool rewardVerify, int rewardAmount, string rewardName) {
    }

    public void OnSkippedVideo () {
    }

    /**
     * 广告物料加载完成的回调
     */
    public void OnViewRenderSucc () {
        Debug.Log ("OnRewardVideoAd OnViewRenderSucc: " + adSlot);
        LGSDKManager.Instance.RewardedVideoOnViewRenderSuccEvent (adSlot, "renderSucc");
    }
    /**
     * 广告物料加载失败的回调
     */
    public void OnViewRenderFail (int code, string message) {
        Debug.Log ("OnRewardVideoAd OnViewRenderFail: " + adSlot + " code: " + code + " message: " + message);
        LGSDKManager.Instance.RewardedVideoOnViewRenderFailEvent (adSlot, code, message);
    }
    /**
     * 调用服务端riskVerify接口，返回false
     */
    public void OnRewardVerifyFail () {
        Debug.Log ("OnRewardVideoAd OnRewardVerifyFail: " + adSlot);
        LGSDKManager.Instance.RewardedVideoOnRewardVerifyFail (adSlot, "RewardVerifyFail");
    }
}

/// <summary>
/// Progress callbacks for ads that download an app; they only log, and the idle, finished and
/// installed states are not reported.
/// </summary>
public sealed class LGAppDownloadCallback : ILGAppDownloadCallback {
    public string adSlot { get; private set; }

    public LGAppDownloadCallback (string adSlot) {
        this.adSlot = adSlot;
    }

    public void OnIdle () {
    }

    /**
     * 下载中
     */
    public void OnDownloadActive (long totalBytes, long currBytes, string fileName, string appName) {
        Debug.Log ("OnRewardVideoAd 下载中，点击下载区域暂停 " + adSlot);
    }

    /**
     * 下载暂停
     */
    public void OnDownloadPaused (long totalBytes, long currBytes, string fileName, string appName) {
        Debug.Log ("OnRewardVideoAd 下载暂停，点击下载区域继续 " + adSlot);
    }

    /**
     * 下载失败
     */
    public void OnDownloadFailed (long totalBytes, long currBytes, string fileName, string appName) {
        Debug.LogError ("OnRewardVideoAd 下载失败，点击下载区域重新下载 " + adSlot);
    }

    /**
     * 下载完成
     */
    public void OnDownloadFinished (long totalBytes, string fileName, string appName) {
    }

    /**
     * 安装完成，点击下载区域打开
     */
    public void OnInstalled (string fileName, string appName) {
    }
}

/// <summary>
/// Reports login outcomes to LGSDKManager; SwitchAccountCallback and AccountBindCallback below use
/// the same two manager handlers.
/// </summary>
public sealed class LoginCallback : ILGLoginCallback {
    public void OnFail (LGSDKBaseResult result) {

        Debug.Log ("login OnFail:" + result.Errno + ",errmsg:" + result.ErrMsg);

        LGSDKManager.Instance.AccountOnLoginFailed (result);
    }

    public void OnSuc (LGUser user) {
        // The session token and mobile number stay out of the log.
        Debug.Log ("login onSuc:" + user.NickName + "," + user.OpenID + "," + user.Avatar + "," + user.LoginType + "," + user.IsLogin.ToString ());

        LGSDKManager.Instance.AccountOnLoginSuccess (user);
    }
}

public sealed class SwitchAccountCallback : ILGSwitchAccountCallback {
    public void OnFail (LGSDKBaseResult result) {

        Debug.Log ("switch account OnFail:" + result.Errno + ",errmsg:" + result.ErrMsg);

        LGSDKManager.Instance.AccountOnLoginFailed (result);
    }

    public void OnSuc (LGUser user) {
        Debug.Log ("switch account onSuc:" + user.NickName + "," + user.OpenID + "," + user.Avatar + "," + user.LoginType + "," + user.IsLogin.ToString ());

        LGSDKManager.Instance.AccountOnLoginSuccess (user);
    }
}

public sealed class AccountBindCallback : ILGAccountBindCallback {
    public void OnFail (LGSDKBaseResult result) {

        Debug.Log ("Account bind OnFail:" + result.Errno + ",errmsg:" + result.ErrMsg);

        LGSDKManager.Instance.AccountOnLoginFailed (result);
    }

    public void OnSuc (LGUser user) {
        Debug.Log ("Account bind onSuc:" + user.NickName + "," + user.OpenID + "," + user.Avatar + "," + user.LoginType + "," + user.IsLogin.ToString ());

        LGSDKManager.Instance.AccountOnLoginSuccess (user);
    }
}

/// <summary>
/// Data holder: type takes one of the four constants, result holds an SDK result, source a tag
/// string and isAdult the age flag.
/// </summary>
public class RealNameVerifiedActionObject {
    public const int TypeRealNameVerifiedSucc = 0 ;
    public const int TypeRealNameVerifiedFail = 1 ;
    public const int TypeDeviceRealNameVerifiedInfoSucc = 2 ;
    public const int TypeDeviceRealNameVerifiedInfoFail = 3 ;
    public int type ;
    public LGSDKBaseResult result ;
    public string source ;
    public bool isAdult ;
}

/// <summary>
/// Passes verification results on with source "normal"; unlike the device variant, a failure is not
/// logged here.
/// </summary>
class RealNameVerifiedCallback : ILGRealNameVerifiedCallback {
    public void OnFail (LGSDKBaseResult result) {
        LGSDKManager.Instance.RealNameVerifiedFail (result,"normal");
    }

    public void OnSuc (bool isAdult) {
        Debug.Log ("RealNameVerified onSuc isAdult:" + isAdult.ToString ());
        LGSDKManager.Instance.RealNameVerifiedSucc (isAdult,"normal");
    }
}

class DeviceRealNameVerifiedInfoCallback : ILGDeviceRealNameVerifiedInfoCallback {
    public void OnFail (LGSDKBaseResult result) {

        Debug.LogError ("get device Verified info OnFail:" + result.Errno + ",errmsg:" + result.ErrMsg);

        LGSDKManager.Instance.DeviceRealNameVerifiedInfoFail (result,"device");
    }

    /// <summary>
    /// Both flags are passed on with source "device", which sets these reports apart from the
    /// "normal" verification flow.
    /// </summary>
    public void OnSuc (bool isRealNameVerified, bool isAdult) {
        Debug.Log ("get device Verified onSuc isRealNameVerified:" + isRealNameVerified.ToString () + "---isAdult:" + isAdult.ToString ());

        LGSDKManager.Instance.DeviceRealNameVerifiedInfoSucc (isRealNameVerified, isAdult,"device");
    }
}
