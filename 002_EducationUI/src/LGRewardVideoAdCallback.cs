/*
 * Listens for one reward-video load on one ad slot and reports the outcome to LGSDKManager and
 * StatManager. The constructor starts a timeout through TimerManager, and OnError or a successful
 * OnRewardVideoAdLoad removes it. If the timeout fires instead, it reports the slot as failed. On
 * success the ad gets interaction and download callbacks and is stored in LGSDKManager, which
 * disposes any earlier ad held for that slot.
 */
using System;
using FenvaDex.Union;
using FairyGUI;

public sealed class LGRewardVideoAdCallback : ILGRewardVideoAdCallback
{
    public String adSlot
    {
        get;
        private set;
    }
    //请求广告失败的回调
    public void OnError(int code, string message)
    {
        UnityEngine.Debug.LogWarning("OnRewardVideoAdError: " + message + ", code:" + code + " adSlot: " + adSlot);
        LGSDKManager.Instance.RewardedVideoFailed(adSlot);
        SingletonData<TimerManager>.Instance.Remove(timeout);
        Singleton<StatManager>.Instance.gt_ad_send(adSlot, code.ToString());
    }

        ~LGRewardVideoAdCallback()
        {
        SingletonData<TimerManager>.Instance.Remove(timeout);
        }

        public LGRewardVideoAdCallback(String adSlot)
        {
            this.adSlot = adSlot;
        // The arguments 60 and 1 go to TimerManager as given; the finalizer also removes this
        // entry.
        SingletonData<TimerManager>.Instance.Add(60, 1, timeout);
        }

        //请求广告成功后的回调
        public void OnRewardVideoAdLoad(object ads)
        {
            LGRewardVideoAd ad = ads as LGRewardVideoAd;
            if (ad == null)
            {
                //成功的情况下不可能为null，这里用来屏蔽windows平台警告
                UnityEngine.Debug.LogError("OnRewardVideoAdLoad is null");
                // This path sends no gt_ad_send stat, unlike the error and success paths.
                LGSDKManager.Instance.RewardedVideoFailed(adSlot);
            SingletonData<TimerManager>.Instance.Remove(timeout);
            return;
            }
            UnityEngine.Debug.Log("OnRewardVideoAdLoad: " + adSlot);
            ad.SetInteractionCallback(new LGRewardAdInteractionCallback(adSlot), false);
            ad.SetDownloadCallback(new LGAppDownloadCallback(this.adSlot));
            // The ad is stored before the loaded signal, so listeners of the loaded event can
            // already find it through HasAdAvailable.
            LGSDKManager.Instance.onReceiveRewardedVideo(adSlot, ad);
            LGSDKManager.Instance.RewardedVideoLoaded(adSlot);

        SingletonData<TimerManager>.Instance.Remove(timeout);
        Singleton<StatManager>.Instance.gt_ad_send(adSlot, "20000");
        }

        //广告缓存成功回调
        public void OnRewardVideoCached()
        {
            UnityEngine.Debug.Log("OnRewardVideoAdCached: " + adSlot);
            LGSDKManager.Instance.RewardedVideoCachedEvent(adSlot, "cached");
        }

        void timeout(object param)
        {
        LGSDKManager.Instance.RewardedVideoFailed(adSlot);
        }
}
