// Stand-in for the LightGame SDK callback interfaces and result types, with the members the
// game's implementers declare.
using System.Collections.Generic;
using UnityEngine;

public class LGSDKBaseResult
{
    public int Errno;
    public string ErrMsg;
}

public class LGAntiAddictionGlobalResult : LGSDKBaseResult
{
    public bool ExitApp;
}

public class LGDouYinShareResult : LGSDKBaseResult
{
    public bool StayInDouYin;
}

public class LGScreenRecordResult : LGSDKBaseResult
{
    public string RecordFilePath;
}

public class LGUser
{
    public string NickName, Token, OpenID, Avatar, Mobile;
    public int LoginType;
    public bool IsLogin, isRealNameVerified, isAdult;
}

// Numbered from 1, so a limitType missing from the JSON matches none of them.
public enum LGAntiAddictionLimitType
{
    LGAntiAddictionLimitTypeTimeUsed = 1,
    LGAntiAddictionLimitTypeInLimitDuration,
    LGAntiAddictionLimitTypeGuestRecreate,
    LGAntiAddictionLimitTypeGuestExperenceTimeUsed,
    LGAntiAddictionLimitTypePreReminder,
}

public class LightIsCanPayResultInfo
{
    public bool IsCanPay;
    public int ErrorCode;
    public string ErrorMessage;
}

public class LightBeforePayInfo
{
    public int ErrorCode;
    public string ErrorMessage;
}

public class LightResultInfo
{
    public int ErrorCode;
    public string ErrorMessage;
}

public interface ILGSdkInitCallback
{
    void OnInitSuccess();
    void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID);
}

public interface ILGPrivacyPolicyCallback
{
    string[] onUserAgree();
}

public interface ILGAntiAddictionGlobalCallback
{
    void onTriggerAntiAddiction(LGAntiAddictionGlobalResult result);
}

public interface ILGRewardVideoAdCallback
{
    void OnError(int code, string message);
    void OnRewardVideoAdLoad(object ad);
}

public interface ILGRewardAdInteractionCallback
{
    void OnAdShow();
    void OnAdVideoBarClick();
    void OnAdClose();
    void OnVideoComplete();
    void OnVideoError();
    void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    void OnSkippedVideo();
    void OnViewRenderSucc();
    void OnViewRenderFail(int code, string message);
    void OnRewardVerifyFail();
}

public interface ILGAppDownloadCallback
{
    void OnIdle();
    void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
    void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
    void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
    void OnDownloadFinished(long totalBytes, string fileName, string appName);
    void OnInstalled(string fileName, string appName);
}

public interface ILGLoginCallback
{
    void OnFail(LGSDKBaseResult result);
    void OnSuc(LGUser user);
}

public interface ILGSwitchAccountCallback
{
    void OnFail(LGSDKBaseResult result);
    void OnSuc(LGUser user);
}

public interface ILGAccountBindCallback
{
    void OnFail(LGSDKBaseResult result);
    void OnSuc(LGUser user);
}

public interface ILGRealNameVerifiedCallback
{
    void OnFail(LGSDKBaseResult result);
    void OnSuc(bool isAdult);
}

public interface ILGDeviceRealNameVerifiedInfoCallback
{
    void OnFail(LGSDKBaseResult result);
    void OnSuc(bool isRealNameVerified, bool isAdult);
}

public interface ILGFullScreenVideoAdCallback
{
    void OnError(int code, string message);
    void OnFullScreenVideoAdLoad(object ad);
}

public interface ILGFullScreenVideoAdInteractionCallback
{
    void OnViewRenderSucc();
    void OnViewRenderFail(int code, string message);
    void OnAdShow();
    void OnAdVideoBarClick();
    void OnAdClose();
    void OnVideoComplete();
    void OnVideoError();
    void OnSkippedVideo();
}

public interface ILGSplashAdListener
{
    void OnError(int code, string message);
    void OnSplashAdLoad(LGSplashAd ad);
}

public interface ILGStrategySplashAdListener : ILGSplashAdListener
{
    void OnTriggerSplashStrategy(int code, string message);
}

public interface ILGSplashAdInteractionListener
{
    void OnAdClicked(int type);
    void OnAdShow(int type);
    void OnAdSkip();
    void OnAdTimeOver();
    void OnAdClose();
}

public interface ILGNativeBannerAdCallback
{
    void OnError(int code, string message);
    void OnNativeAdLoad(AndroidJavaObject list, LGNativeAd ad);
}

public interface ILGNativeAdInteractionCallback
{
    void OnAdShow();
    void OnAdClicked();
    void OnAdDismiss();
}

public interface ILGDislikeInteractionCallback
{
    void OnSelected(int index, string reason);
    void OnCancel();
}

public interface ILGExpressAdListener
{
    void OnError(int code, string message);
    void OnExpressAdLoad(LGExpressAd ad);
}

public interface ILGExpressAdInteractionListener
{
    void OnAdViewRenderSucc(LGExpressAd ad, float width, float height);
    void OnAdViewRenderError(LGExpressAd ad, int code, string message);
    void OnAdShow(LGExpressAd ad);
    void OnAdClicked(LGExpressAd ad);
}

public interface ILGDouYinShareCallback
{
    void OnFail(LGDouYinShareResult result);
    void OnSuc(LGDouYinShareResult result);
    void OnSaveAlbum(List<string> filePathList);
}

public interface ILGDouyinShareVideoPreviewCallback
{
    void OnPreviewWillShow();
    void OnPreviewWillClose();
}

public interface ILGHighQualityDouyinShareCallback
{
    void OnStartShare();
    void OnError(int code, string msg);
    void OnSuc();
}

public interface ILGQuickDouyinShareCallback
{
    void OnPreviewReusult(bool result, int code, string msg);
    void OnStartShare();
    void OnError(int code, string msg);
    void OnSuc(LGDouYinShareResult result);
    void OnSaveAlbum(List<string> filePathList);
}

public interface ILGScreenRecordCallback
{
    void OnFail(LGScreenRecordResult result);
    void OnSuc(LGScreenRecordResult result);
    void OnEditingProgress(int progress);
    void AutoStopRecod(LGScreenRecordResult result);
}

public interface IOpenCustomerSystemCallback
{
    void OnSuc();
    void OnFail(int code, string msg);
}

public interface IFindUnReadMessageCountCallback
{
    void OnUnreadMessageResult(int unReadMessageCount);
    void OnFail(int code, string msg);
}

public interface ILGMailFetchCallBack
{
    void OnSuc(string mailsJson);
    void OnFail(int code, string msg);
}

public interface ILGAdVolumeRewardCallBack
{
    void OnReward();
}

public interface ILGPaySupportCallback
{
    void OnResponse(int code, string msg);
    void iOSIsCanPayResult(LightIsCanPayResultInfo info);
}

public interface ILGPayCallback
{
    void OnPayResult(int code, string msg);
    void iOSBeforePayFail(LightBeforePayInfo info);
    void iOSPayResult(LightResultInfo info);
}
