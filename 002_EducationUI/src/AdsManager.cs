using System;
using UnityEngine;

public enum AdsType
{
    RewardedAd,
    InterstitialAd
}

/// <summary>
/// Load state of the rewarded video in LGSDKManager. None until the first request, so the first
/// request is not taken for a pending one.
/// </summary>
public enum AdsStatus
{
    None,
    Request,
    Success,
    Failed
}

public static class AdsConfig
{
    public static bool isChinaUser;

    // 激励视频广告位 (the ad network's code id; a placeholder like the SDK's other ids)
    public const string RewardedVideoSlot = "YOUR_REWARD_AD_CODE_ID";
}

/// <summary>
/// The game's rewarded video over LGSDKManager: a tap shows the loaded ad, or loads one and shows it
/// once loaded. The result is true only when the SDK reports the reward (the video completed before
/// it closed). Results that arrive while the app is paused are handed over on resume.
/// </summary>
public class AdsManager : SingletonData<AdsManager>
{
    public event Action<AdsType> requestAdTimeoutEvent;

    public event Action<string, string, AdsType, bool> playAdResultEvent;

    private bool _pending;
    private bool _rewarded;
    private bool _paused;
    private string _adScene;
    private string _adClickButton;
    private Action<bool> _resultCallback;
    private Action _heldResult;

    protected override void OnInit()
    {
        LGSDKManager.OnRewardedVideoLoadedEvent += onLoaded;
        LGSDKManager.OnRewardedVideoFailedEvent += onLoadFailed;
        LGSDKManager.OnRewardedVideoReceivedRewardEvent += onRewarded;
        LGSDKManager.OnRewardedVideoFailedToPlayEvent += onClosed;
        LGSDKManager.OnRewardedVideoClosedEvent += onClosed;
    }

    /// <summary>
    /// True when the request is taken: resultCallback is then called once. False when there is no
    /// SDK yet or another rewarded video is already on its way.
    /// </summary>
    public bool ShowRewardedVideoAd(string adScene, string adClickButton, Action<bool> resultCallback)
    {
        LGSDKManager sdk = LGSDKManager.Instance;
        if (sdk == null || _pending)
        {
            return false;
        }
        _pending = true;
        _rewarded = false;
        _adScene = adScene;
        _adClickButton = adClickButton;
        _resultCallback = resultCallback;
        Singleton<StatManager>.Instance.gt_ad_button_click(AdsTypeDesc.AdTypeRewardVideo, adPosition);
        if (sdk.HasAdAvailable(AdsConfig.RewardedVideoSlot))
        {
            show(sdk);
        }
        else if (sdk.status != AdsStatus.Request)
        {
            sdk.RequestRewardedVideo(AdsConfig.RewardedVideoSlot);
        }
        return true;
    }

    public void onPause()
    {
        _paused = true;
    }

    public void onResume()
    {
        _paused = false;
        Action held = _heldResult;
        _heldResult = null;
        held?.Invoke();
    }

    private string adPosition
    {
        get
        {
            string position;
            return _adScene != null && AdsPosition.scenePositions.TryGetValue(_adScene, out position) ? position : _adScene;
        }
    }

    private void show(LGSDKManager sdk)
    {
        Singleton<StatManager>.Instance.gt_ad_show(AdsTypeDesc.AdTypeRewardVideo, adPosition);
        sdk.ShowRewardedVideo(AdsConfig.RewardedVideoSlot, _adScene);
    }

    private void onLoaded(string adSlot, string args)
    {
        if (_pending && adSlot == AdsConfig.RewardedVideoSlot)
        {
            show(LGSDKManager.Instance);
        }
    }

    private void onLoadFailed(string adSlot, string args)
    {
        if (!_pending || adSlot != AdsConfig.RewardedVideoSlot)
        {
            return;
        }
        requestAdTimeoutEvent?.Invoke(AdsType.RewardedAd);
        finish(false);
    }

    private void onRewarded(string adSlot, string args)
    {
        if (_pending && adSlot == AdsConfig.RewardedVideoSlot)
        {
            _rewarded = true;
        }
    }

    private void onClosed(string adSlot, string args)
    {
        if (_pending && adSlot == AdsConfig.RewardedVideoSlot)
        {
            Singleton<StatManager>.Instance.gt_ad_show_end(AdsTypeDesc.AdTypeRewardVideo, adPosition, _rewarded);
            finish(_rewarded);
        }
    }

    private void finish(bool result)
    {
        string adScene = _adScene, adClickButton = _adClickButton;
        Action<bool> callback = _resultCallback;
        _pending = false;
        _resultCallback = null;
        Action deliver = () =>
        {
            Debug.Log("AdsManager rewarded video result: " + result + ", scene: " + adScene);
            callback?.Invoke(result);
            playAdResultEvent?.Invoke(adScene, adClickButton, AdsType.RewardedAd, result);
        };
        if (_paused)
        {
            _heldResult = deliver;
        }
        else
        {
            deliver();
        }
    }
}
