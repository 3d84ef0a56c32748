// Stand-in for the LightGame SDK ads (LGAdManager, ad objects, request DTOs, AdSlot). No ad fills:
// every load answers OnError(no fill) on the next frame. Only a test, through
// LightGameSDKHost.FillNextRewardVideoAd, makes one rewarded-video load fill, and only through
// LightGameSDKHost.RewardNextShownAd does a shown rewarded ad complete and verify its reward;
// otherwise a shown video is skipped (nothing to play here) and verifies false.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LGAdManager
{
    internal const int ErrNoFill = 20001;
    // Ads here have neither landing page nor download.
    internal const int NoInteraction = 0;
    const string NoFill = "no ad fill";

    internal LGAdManager() { }

    public void LoadRewardVideoAd(LGRewardVideoAdDTO dto, ILGRewardVideoAdCallback callback)
    {
        LightGameSDKHost.Record("LoadRewardVideoAd", dto.codeId);
        bool fill = LightGameSDKHost.TakeFill();
        LGCallbackQueue.Later(() =>
        {
            if (fill) callback.OnRewardVideoAdLoad(new LGRewardVideoAd(dto));
            else callback.OnError(ErrNoFill, NoFill);
        });
    }

    public void LoadExpressRewardAd(LGRewardVideoAdDTO dto, ILGRewardVideoAdCallback callback)
    {
        LightGameSDKHost.Record("LoadExpressRewardAd", dto.codeId);
        bool fill = LightGameSDKHost.TakeFill();
        LGCallbackQueue.Later(() =>
        {
            if (fill) callback.OnRewardVideoAdLoad(new LGExpressRewardAd());
            else callback.OnError(ErrNoFill, NoFill);
        });
    }

    public void LoadFullScreenVideoAd(LGFullScreenVideoAdDTO dto, ILGFullScreenVideoAdCallback callback)
    {
        LightGameSDKHost.Record("LoadFullScreenVideoAd", dto.codeId);
        LGCallbackQueue.Later(() => callback.OnError(ErrNoFill, NoFill));
    }

    public void LoadExpressFullScreenAd(LGFullScreenVideoAdDTO dto, ILGFullScreenVideoAdCallback callback)
    {
        LightGameSDKHost.Record("LoadExpressFullScreenAd", dto.codeId);
        LGCallbackQueue.Later(() => callback.OnError(ErrNoFill, NoFill));
    }

    public void LoadNativeAd(LGNativeBannerAdDTO dto, ILGNativeBannerAdCallback callback)
    {
        LightGameSDKHost.Record("LoadNativeAd", dto.codeId);
        LGCallbackQueue.Later(() => callback.OnError(ErrNoFill, NoFill));
    }

    public void loadExpressAd(AdSlot adSlot, ILGExpressAdListener listener)
    {
        LightGameSDKHost.Record("loadExpressAd", adSlot.codeId);
        LGCallbackQueue.Later(() => listener.OnError(ErrNoFill, NoFill));
    }

    /// <summary>No express ad was ever loaded here, so whatever is passed fails to render.</summary>
    public void showExpressAd(AndroidJavaObject ad, int x, int y, ILGExpressAdInteractionListener listener, ILGDislikeInteractionCallback dislikeCallback)
    {
        LightGameSDKHost.Record("showExpressAd", x, y);
        LGCallbackQueue.Later(() => listener.OnAdViewRenderError(new LGExpressAd(ad, -1), ErrNoFill, "not an ad loaded by this SDK"));
    }

    public void loadStrategySplashAd(AdSlot adSlot, ILGStrategySplashAdListener listener)
    {
        LightGameSDKHost.Record("loadStrategySplashAd", adSlot.codeId);
        LGCallbackQueue.Later(() => listener.OnError(ErrNoFill, NoFill));
    }

    /// <summary>A splash is shown, then times out and closes.</summary>
    public void ShowSplashAd(LGSplashAd ad, ILGSplashAdInteractionListener listener)
    {
        LightGameSDKHost.Record("ShowSplashAd");
        LGCallbackQueue.Later(() => listener.OnAdShow(NoInteraction));
        LGCallbackQueue.Later(() => { listener.OnAdTimeOver(); listener.OnAdClose(); }, 2);
    }
}

public enum LGBURitSceneType { BURitSceneType_custom, BURitSceneType_game_gift_bonus }

public class LGRewardVideoAd
{
    readonly LGRewardVideoAdDTO dto;
    ILGRewardAdInteractionCallback interaction;
    bool shown, disposed;

    internal LGRewardVideoAd(LGRewardVideoAdDTO dto) { this.dto = dto; }

    public void SetInteractionCallback(ILGRewardAdInteractionCallback callback, bool option) => interaction = callback;
    // No ad here downloads an app, so the download callback is never called.
    public void SetDownloadCallback(ILGAppDownloadCallback callback) { }
    public int GetInteractionType() => LGAdManager.NoInteraction;

    public void ShowRewardVideoAd() => Play("");
    public void ShowRewardAdWithScene(LGBURitSceneType scene, string sceneName) => Play(scene + " " + sceneName);

    public void Dispose() => disposed = true;

    /// <summary>Next frame OnAdShow; the frame after, the outcome then OnAdClose. An ad plays once.</summary>
    void Play(string scene)
    {
        LightGameSDKHost.Record("ShowRewardVideoAd", dto.codeId, scene);
        if (shown || disposed)
        {
            LGCallbackQueue.Later(() => interaction?.OnVideoError());
            return;
        }
        shown = true;
        bool reward = LightGameSDKHost.TakeReward();
        LGCallbackQueue.Later(() => { if (!disposed) interaction?.OnAdShow(); });
        LGCallbackQueue.Later(() =>
        {
            var cb = interaction;
            if (disposed || cb == null) return;
            if (reward)
            {
                cb.OnVideoComplete();
                cb.OnRewardVerify(true, dto.rewardAmount, dto.rewardName);
            }
            else
            {
                cb.OnSkippedVideo();
                cb.OnRewardVerify(false, 0, dto.rewardName);
            }
            cb.OnAdClose();
        }, 2);
    }
}

/// <summary>An express rewarded ad. It has no show call, so its callbacks are never called.</summary>
public class LGExpressRewardAd
{

    internal LGExpressRewardAd() { }

    public void SetInteractionCallback(ILGRewardAdInteractionCallback callback) { }
    // No ad here downloads an app, so the download callback is never called.
    public void SetDownloadCallback(ILGAppDownloadCallback callback) { }
    public int GetInteractionType() => LGAdManager.NoInteraction;
}

/// <summary>Full-screen video; never filled here. A shown one is skipped (nothing to play) and closes.</summary>
public class LGFullScreenVideoAd
{
    ILGFullScreenVideoAdInteractionCallback interaction;

    internal LGFullScreenVideoAd() { }

    public void SetInteractionCallback(ILGFullScreenVideoAdInteractionCallback callback) => interaction = callback;
    // No ad here downloads an app, so the download callback is never called.
    public void SetDownloadCallback(ILGAppDownloadCallback callback) { }
    public int GetInteractionType() => LGAdManager.NoInteraction;

    public void ShowFullScreenVideoAd() => ShowFullScreenVideoAdWithScene(LGBURitSceneType.BURitSceneType_custom, "");

    public void ShowFullScreenVideoAdWithScene(LGBURitSceneType scene, string sceneName)
    {
        LightGameSDKHost.Record("ShowFullScreenVideoAd", scene, sceneName);
        LGCallbackQueue.Later(() => interaction?.OnAdShow());
        LGCallbackQueue.Later(() => { interaction?.OnSkippedVideo(); interaction?.OnAdClose(); }, 2);
    }
}

/// <summary>Express full-screen video; never filled here. It has no show call, so its callbacks are never called.</summary>
public class LGExpressFullscreenAd
{

    internal LGExpressFullscreenAd() { }

    public void SetInteractionCallback(ILGFullScreenVideoAdInteractionCallback callback) { }
    // No ad here downloads an app, so the download callback is never called.
    public void SetDownloadCallback(ILGAppDownloadCallback callback) { }
    public int GetInteractionType() => LGAdManager.NoInteraction;
}

public class LGExpressAd
{
    public AndroidJavaObject handle;
    public int index;

    internal LGExpressAd(AndroidJavaObject handle, int index) { this.handle = handle; this.index = index; }
}

public class LGNativeAd
{
    internal LGNativeAd() { }
}

public class LGSplashAd
{
    internal LGSplashAd() { }
}

public class LGBaseConfigAdDTO
{
    public class ExpectedImageSize
    {
        internal readonly int width, height;
        public ExpectedImageSize(int width, int height) { this.width = width; this.height = height; }
    }

    internal string codeId;
    internal ExpectedImageSize imageSize;
    internal int videoPlayOrientation;
    internal bool currentAdIsExpress;

    public void SetCodeID(string codeId) => this.codeId = codeId;
    public void SetExpectedImageSize(ExpectedImageSize size) => imageSize = size;
    public void SetVideoPlayOrientation(int orientation) => videoPlayOrientation = orientation;
    public void SetCurrentAdIsExpress(bool isExpress) => currentAdIsExpress = isExpress;
}

public class LGRewardVideoAdDTO : LGBaseConfigAdDTO
{
    internal string userId, rewardName, extra;
    internal int rewardAmount;
    internal bool supDeepLink;

    public void SetUserID(string userId) => this.userId = userId;
    public void SetRewardName(string rewardName) => this.rewardName = rewardName;
    public void SetRewardAmount(int rewardAmount) => this.rewardAmount = rewardAmount;
    public void SetExtra(string extra) => this.extra = extra;
    public void SetSupDeepLink(bool supDeepLink) => this.supDeepLink = supDeepLink;
}

public class LGFullScreenVideoAdDTO : LGBaseConfigAdDTO { }

public class LGNativeBannerAdDTO : LGBaseConfigAdDTO { }

public class AdSlot
{
    internal string codeId;
    internal int imageWidth, imageHeight, adCount = 1;
    internal float expressWidth, expressHeight;
    internal bool supportDeepLink;

    public class Builder
    {
        readonly AdSlot slot = new AdSlot();

        public Builder SetCodeId(string codeId) { slot.codeId = codeId; return this; }
        public Builder SetImageAcceptedSize(int width, int height) { slot.imageWidth = width; slot.imageHeight = height; return this; }
        public Builder SetExpressViewAcceptedSize(float width, float height) { slot.expressWidth = width; slot.expressHeight = height; return this; }
        public Builder SetSupportDeepLink(bool support) { slot.supportDeepLink = support; return this; }
        public Builder SetAdCount(int count) { slot.adCount = count; return this; }
        public AdSlot Build() => slot;
    }
}

public class LGDouyinShareDTO
{
    public enum Type { PICTURE, VIDEO }

    public class DyMicroAPPInfo
    {
        internal string title, description, appId, appUrl;
        public void SetAppTitle(string title) => this.title = title;
        public void SetDescription(string description) => this.description = description;
        public void SetAppId(string appId) => this.appId = appId;
        public void SetAppUrl(string appUrl) => this.appUrl = appUrl;
    }

    internal Type shareType;
    internal readonly List<string> filePaths = new List<string>();
    internal string backClass;
    internal DyMicroAPPInfo microAppInfo;

    /// <summary>The share folder, made under the persistent data path; it ends with a separator.</summary>
    public static string GetBaseDir() => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "share")).FullName + Path.DirectorySeparatorChar;

    public void SetShareType(Type type) => shareType = type;
    public void AddFilePath(string path) => filePaths.Add(path);
    public void SetBackClass(string className) => backClass = className;
    public void SetDyMicroAPPInfo(DyMicroAPPInfo info) => microAppInfo = info;
}

public enum LGScreenRecordOperate { START, PAUSE, RESUME, STOP }

public class LGScreenRecordDTO
{
    public LGScreenRecordOperate Operate;
}
