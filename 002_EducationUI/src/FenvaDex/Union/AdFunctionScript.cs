/*
 * Loads and shows several kinds of ads through the ad manager from LightGameSdkHelper, driven by
 * string ids that FunctionDispatch maps to load and show methods. Each ad kind keeps one private
 * field as its slot. Every loader except the splash one refuses to run while its slot is filled,
 * the SDK load callback fills the slot, and the show methods read it. For video ads, interaction
 * callbacks empty the slot on close, playback error, render failure or failed reward verification,
 * which lets the next load go ahead. For the feed and native banner ads, the show method empties
 * the slot itself, and splash ads are shown as soon as they load.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;


namespace FenvaDex.Union
{
    /// <summary>
    /// Reached as a singleton through Singeton&lt;AdFunctionScript&gt; and, as an
    /// IFunctionDispatcher, through FunctionDispatch. The fields below are private, so only this
    /// class and its nested callback classes read or write them.
    /// </summary>
    public class AdFunctionScript : Singeton<AdFunctionScript>, IFunctionDispatcher
    {
        /// <summary>
        /// Java-side native ad manager used for banner display. GetNativeAdManager fetches it once
        /// and caches it here for every later banner show.
        /// </summary>
        private AndroidJavaObject mNativeAdManager;
        /// <summary>
        /// Current Android activity. It is filled only inside GetNativeAdManager and passed to the
        /// Java showNativeBannerAd call.
        /// </summary>
        private AndroidJavaObject activity;
        /// <summary>
        /// Shared slot for full screen video ads from both the plain and the express full screen
        /// loaders. LGFullScreenVideoAdCallback fills it and LGFullScreenAdInteractionCallback
        /// empties it.
        /// </summary>
        private LGFullScreenVideoAd lgFullScreenVideoAd;
        /// <summary>
        /// Shared slot for reward video ads from both the plain and the express reward loaders.
        /// LGRewardVideoAdCallback fills it and LGRewardAdInteractionCallback empties it.
        /// </summary>
        private LGRewardVideoAd lgRewardVideoAd;
        private LGNativeAd lgNativeBannerAd;
        /// <summary>
        /// First element of the Java list handed to LGNativeBannerAdCallback. Non-null means a
        /// banner is ready, and ShowNativeBannerAd sets it back to null after showing it.
        /// </summary>
        private AndroidJavaObject lgNativeBannerAdObj;
        /// <summary>
        /// Filled by LGExpressFullScreenAdCallback and emptied by
        /// LGExpressFullScreenAdInteractionCallback. LoadExpressFullScreenAd is the only loader
        /// whose guard checks this field.
        /// </summary>
        private LGExpressFullscreenAd lgExpressFullScreenAd;
        /// <summary>
        /// Filled by LGExpressRewardAdCallback and emptied by LGExpressRewardAdInteractionCallback.
        /// LoadExpressRewardAd is the only loader whose guard checks this field.
        /// </summary>
        private LGExpressRewardAd lgExpressRewardAd;
        /// <summary>
        /// Feed ad wrapper last seen. It is written both when the ad loads and again when a render
        /// succeeds.
        /// </summary>
        private LGExpressAd lgExpressAd;
        /// <summary>
        /// Java object at index 0 of the feed ad's handle list. ShowExpressAd passes it to the
        /// manager and then clears it, and LoadExpressAd uses it as its already-loaded flag.
        /// </summary>
        private AndroidJavaObject lgExpressAdObj;
        /// <summary>
        /// Height from the last successful feed ad render, written by
        /// ExpressAdInteractionCallback.OnAdViewRenderSucc.
        /// </summary>
        private float lgExpressAdHeight;

        /// <summary>
        /// Matching is exact and case-sensitive. An id with no case, including null, falls through
        /// and does nothing. Example: "load_reward_ad_h" runs LoadRewardAdH, which requests a
        /// reward ad with orientation 2 and the express flag false.
        /// </summary>
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "load_full_screen_ad_h":
                    LoadFullScreenVideoAdH();
                    break;

                case "load_full_screen_ad_v":
                    LoadFullScreenVideoAdV();
                    break;

                case "show_full_screen_ad":
                    ShowFullScreenVideoAd();
                    break;

                case "show_full_screen_ad_with_scene":
                    ShowFullScreenVideoAdWithScene();
                    break;

                case "load_reward_ad_h":
                    LoadRewardAdH();
                    break;

                case "load_reward_ad_v":
                    LoadRewardAdV();
                    break;

                case "show_reward_ad":
                    ShowRewardAd();
                    break;

                case "show_reward_ad_with_scene":
                    ShowRewardAdWithScene();
                    break;

                // The express full screen loaders go through LoadFullScreenVideoAd, so their ad
                // lands in lgFullScreenVideoAd. Because of that, "show_full_screen_ad" and
                // "show_express_full_screen_ad" both play whichever full screen ad was loaded
                // last.
                case "load_express_full_screen_ad_h":
                    LoadExpressFullScreenAdH();
                    break;

                case "load_express_full_screen_ad_v":
                    LoadExpressFullScreenAdV();
                    break;

                case "show_express_full_screen_ad":
                    ShowExpressFullScreenAd();
                    break;

                case "show_express_full_screen_ad_with_scene":
                    ShowExpressFullScreenAdWithScene();
                    break;

                // The express reward loaders go through LoadRewardAd, so their ad lands in
                // lgRewardVideoAd. Because of that, "show_reward_ad" and "show_express_reward_ad"
                // both play whichever reward ad is held.
                case "load_express_reward_ad_h":
                    LoadExpressRewardAdH();
                    break;

                case "load_express_reward_ad_v":
                    LoadExpressRewardAdV();
                    break;

                case "show_express_reward_ad":
                    ShowExpressRewardAd();
                    break;

                case "show_express_reward_ad_with_scene":
                    ShowExpressRewardAdWithScene();
                    break;

                case "load_strategy_splash_ad":
                    LoadStrategySplashAd();
                    break;

                case "load_native_express_ad":
                    LoadExpressAd();
                    break;

                case "show_native_express_ad":
                    ShowExpressAd();
                    break;

                case "load_banner_ad":
                    LoadNativeBannerAd();
                    break;

                case "show_banner_ad":
                    ShowNativeBannerAd();
                    break;
            }
        }

        #region 原生信息流广告

        public void LoadExpressAd()
        {
            // The guard is keyed on lgExpressAdObj, not lgExpressAd. After ShowExpressAd clears
            // the object, a new load is accepted even though lgExpressAd still holds the old
            // wrapper.
            if (lgExpressAdObj != null)
            {
                ToastManager.Instance.ShowToast("广告已经加载完成");
                return;
            }
            // Asks for three feed ads with a 640x320 accepted image size and an express view width
            // of 300 and height of 0. ExpressAdCallback keeps only element 0 of what comes back.
            AdSlot adSlot = new AdSlot.Builder()
                .SetCodeId("YOUR_EXPRESS_AD_CODE_ID")
                .SetImageAcceptedSize(640, 320)
                .SetExpressViewAcceptedSize(300, 0)
                .SetSupportDeepLink(true)
                .SetAdCount(3)
                .Build();
            var adManager = LightGameSdkHelper.LightGameSDK.GetADManager();
            Debug.Log("the adManager is ---" + adManager);
            // The result comes back through ExpressAdCallback, which fills lgExpressAdObj. Until
            // that happens, ShowExpressAd takes its not-loaded branch.
            adManager.loadExpressAd(adSlot, new ExpressAdCallback(this));
        }

        /// <summary>
        /// Consumes the loaded feed ad. Only the Java object is required, and the wrapper in
        /// lgExpressAd is not checked.
        /// </summary>
        public void ShowExpressAd()
        {
            if (lgExpressAdObj == null)
            {
                Debug.LogError("请先加载广告");
                ToastManager.Instance.ShowToast("请先加载广告");
                return;
            }
            // Shows the stored Java ad with the values 10 and 300 and attaches a new interaction
            // callback and a new dislike callback. The interaction callback writes the render
            // height back onto this instance.
            LightGameSdkHelper.LightGameSDK.GetADManager().showExpressAd(lgExpressAdObj, 10, 300, new ExpressAdInteractionCallback(this), new ExpressDislikeInteractionCallback());
            // Clearing the object makes each loaded feed ad single-use. A second show without a
            // new LoadExpressAd hits the null guard above.
            lgExpressAdObj = null;
        }
        #endregion

        #region 激励视频广告

        /// <summary>
        /// Routed through LoadRewardAd with isExpressAd true, so it shares the lgRewardVideoAd
        /// guard and slot with the plain reward loaders. This variant passes orientation 2 and the
        /// V variant passes 1.
        /// </summary>
        public void LoadExpressRewardAdH()
        {
            LoadRewardAd(2, "YOUR_EXPRESS_REWARD_AD_H_CODE_ID", true);
        }

        public void LoadExpressRewardAdV()
        {
            LoadRewardAd(1, "YOUR_EXPRESS_REWARD_AD_V_CODE_ID", true);
        }

        /// <summary>
        /// Sends an option with fixed user, reward and extra values to LoadExpressRewardAd, and the
        /// result arrives in LGExpressRewardAdCallback, which fills lgExpressRewardAd. Unlike
        /// LoadRewardAd, it sets no express flag on the option, and its guard reads
        /// lgExpressRewardAd only.
        /// </summary>
        private void LoadExpressRewardAd(int orientation, string codeID)
        {
            if (lgExpressRewardAd != null)
            {
                Debug.LogError("广告已经加载");
                ToastManager.Instance.ShowToast("广告已经加载");
                return;
            }
            var adManager = LightGameSdkHelper.LightGameSDK.GetADManager();
            var option = new LGRewardVideoAdDTO();
            option.SetCodeID(codeID);
            option.SetUserID("user123");
            option.SetRewardName("金币");
            option.SetRewardAmount(5);
            option.SetExtra("media_extra");
            option.SetExpectedImageSize(new LGBaseConfigAdDTO.ExpectedImageSize(1080, 1920));
            option.SetVideoPlayOrientation(orientation);
            adManager.LoadExpressRewardAd(option, new LGExpressRewardAdCallback(this));
        }

        /// <summary>
        /// Plays whatever sits in lgRewardVideoAd, which is where LoadExpressRewardAdH and
        /// LoadExpressRewardAdV put their result.
        /// </summary>
        public void ShowExpressRewardAd()
        {
            ShowRewardAd();
        }

        /// <summary>
        /// Behaves like ShowRewardAdWithScene, using the custom scene type with a fixed scene name
        /// and reading lgRewardVideoAd.
        /// </summary>
        public void ShowExpressRewardAdWithScene()
        {
            if (lgRewardVideoAd == null)
            {
                Debug.LogError("请先加载广告");
                ToastManager.Instance.ShowToast("请先加载广告");
                return;
            }
            lgRewardVideoAd.ShowRewardAdWithScene(LGBURitSceneType.BURitSceneType_custom, "custorm_scene");
        }
        #endregion

        #region 全屏视频广告

        /// <summary>
        /// Shares lgFullScreenVideoAd with the plain full screen loaders. While either kind is
        /// held, loading the other kind is refused until a close, render failure or video error
        /// empties the slot.
        /// </summary>
        public void LoadExpressFullScreenAdH()
        {
            LoadFullScreenVideoAd(2, "YOUR_EXPRESS_FULL_SCREEN_AD_H_CODE_ID", true);
        }

        public void LoadExpressFullScreenAdV()
        {
            LoadFullScreenVideoAd(1, "YOUR_EXPRESS_FULL_SCREEN_AD_V_CODE_ID", true);
        }

        /// <summary>
        /// Result arrives in LGExpressFullScreenAdCallback, which fills lgExpressFullScreenAd. This
        /// path sets no express flag on the option, and its guard reads lgExpressFullScreenAd only.
        /// </summary>
        private void LoadExpressFullScreenAd(int orientation, string codeID)
        {
            if (lgExpressFullScreenAd != null)
            {
                Debug.LogError("广告已经加载");
                ToastManager.Instance.ShowToast("广告已经加载");
                return;
            }
            var adManager = LightGameSdkHelper.LightGameSDK.GetADManager();
            var option = new LGFullScreenVideoAdDTO();
            option.SetCodeID(codeID);
            option.SetExpectedImageSize(new LGBaseConfigAdDTO.ExpectedImageSize(1080, 1920));
            option.SetVideoPlayOrientation(orientation);
            adManager.LoadExpressFullScreenAd(option, new LGExpressFullScreenAdCallback(this));
        }

        /// <summary>
        /// Plays lgFullScreenVideoAd, which is where the express full screen loaders put their ad.
        /// </summary>
        public void ShowExpressFullScreenAd()
        {
            ShowFullScreenVideoAd();
        }

        /// <summary>
        /// Same steps as ShowFullScreenVideoAdWithScene: game gift bonus scene type, scene name
        /// "test", on lgFullScreenVideoAd.
        /// </summary>
        public void ShowExpressFullScreenAdWithScene()
        {
            if (lgFullScreenVideoAd == null)
            {
                Debug.LogError("请先加载广告");
                ToastManager.Instance.ShowToast("请先加载广告");
                return;
            }
            lgFullScreenVideoAd.ShowFullScreenVideoAdWithScene(LGBURitSceneType.BURitSceneType_game_gift_bonus, "test");
        }
        #endregion

        #region 原生banner广告
        /// <summary>
        /// Private, so within this class it is reached only through the "load_banner_ad" case of
        /// FunctionDispatch.
        /// </summary>
        private void LoadNativeBannerAd()
        {
            // Refuses a new load until ShowNativeBannerAd has consumed the previous banner and set
            // the field back to null.
            if (lgNativeBannerAdObj != null)
            {
                Debug.LogError("广告已经加载");
                ToastManager.Instance.ShowToast("广告已经加载");
                return;
            }
            var option = new LGNativeBannerAdDTO();
            option.SetCodeID("YOUR_NATIVE_BANNER_AD_CODE_ID");
            // Asks for a 600x257 image. LGNativeBannerAdCallback keeps only the first entry of the
            // returned list.
            option.SetExpectedImageSize(new LGBaseConfigAdDTO.ExpectedImageSize(600, 257));
            LightGameSdkHelper.LightGameSDK.GetADManager().LoadNativeAd(option, new LGNativeBannerAdCallback(this));
        }

        /// <summary>
        /// Displays the banner through the Java-side manager instead of the SDK ad manager. The
        /// manager and the activity are both fetched lazily on the first show.
        /// </summary>
        public void ShowNativeBannerAd()
        {
            if (lgNativeBannerAdObj == null)
            {
                Debug.LogError("请先加载广告");
                ToastManager.Instance.ShowToast("请先加载广告");
                return;
            }
            if (mNativeAdManager == null)
            {
                mNativeAdManager = GetNativeAdManager();
            }
            // activity is filled in the same GetNativeAdManager call that first creates the
            // manager, so by this point both come from that one setup.
            mNativeAdManager.Call("showNativeBannerAd", activity, lgNativeBannerAdObj);
            // Cleared after the show call so the same banner object is not passed twice. The next
            // show needs a fresh LoadNativeBannerAd.
            lgNativeBannerAdObj = null;
        }


        /// <summary>
        /// Returns the cached manager when there is one. Otherwise it fills activity if that is
        /// still null, calls the static getNativeAdManager on the Java NativeAdManager class and
        /// caches the result, so later calls skip these JNI lookups.
        /// </summary>
        public AndroidJavaObject GetNativeAdManager()
        {
            if (mNativeAdManager != null)
                return mNativeAdManager;
            if (activity == null)
            {
                activity = LightGameSDK.GetActivity();
            }
            var nativeAdManagerClass = new AndroidJavaClass("com.fenvadex.android.NativeAdManager");
            mNativeAdManager = nativeAdManagerClass.CallStatic<AndroidJavaObject>("getNativeAdManager");
            return mNativeAdManager;
        }
        #endregion

        // 策略开屏广告
        public void LoadStrategySplashAd()
        {
            // AdSlot
            AdSlot adSlot = new AdSlot.Builder()
                .SetCodeId("YOUR_STRATEGY_SPLASH_AD_CODE_ID")//ID
                .SetSupportDeepLink(true)
                .SetImageAcceptedSize(1080, 1920)
                .Build();
            // There is no slot or guard for splash ads. Each call starts a new load, and
            // StrategySplashAdCallback shows each ad that loads successfully right away.
            var adManager = LightGameSdkHelper.LightGameSDK.GetADManager();
            Debug.Log("the adManager is ---" + adManager);
            adManager.loadStrategySplashAd(adSlot, new StrategySplashAdCallback(this));
        }

        #region 激励视频广告
        /// <summary>
        /// Plain full screen load with orientation 2, while the V variant passes 1. isExpressAd
        /// keeps its default of false.
        /// </summary>
        public void LoadFullScreenVideoAdH()
        {
            LoadFullScreenVideoAd(2, "YOUR_FULL_SCREEN_AD_H_CODE_ID");
        }

        public void LoadFullScreenVideoAdV()
        {
            LoadFullScreenVideoAd(1, "YOUR_FULL_SCREEN_AD_V_CODE_ID");

        }

        /// <summary>
        /// Plain reward load with orientation 2, while the V variant passes 1. The ad goes into
        /// lgRewardVideoAd through LoadRewardAd.
        /// </summary>
        public void LoadRewardAdH()
        {
            LoadRewardAd(2, "YOUR_REWARD_AD_H_CODE_ID");
        }

        public void LoadRewardAdV()
        {
            LoadRewardAd(1, "YOUR_REWARD_AD_V_CODE_ID");
        }

        /// <summary>
        /// Leaves lgFullScreenVideoAd filled. The slot is emptied later by
        /// LGFullScreenAdInteractionCallback on close, render failure or video error, so calling
        /// this again before then invokes show on the same ad object.
        /// </summary>
        public void ShowFullScreenVideoAd()
        {
            if (lgFullScreenVideoAd == null)
            {
                Debug.LogError("请先加载广告");
                ToastManager.Instance.ShowToast("请先加载广告");
                return;
            }
            lgFullScreenVideoAd.ShowFullScreenVideoAd();
        }
        /// <summary>
        /// Uses the game gift bonus scene type with the scene name "test". Like the plain show, it
        /// does not empty the slot.
        /// </summary>
        public void ShowFullScreenVideoAdWithScene()
        {
            if (lgFullScreenVideoAd == null)
            {
                Debug.LogError("请先加载广告");
                ToastManager.Instance.ShowToast("请先加载广告");
                return;
            }
            lgFullScreenVideoAd.ShowFullScreenVideoAdWithScene(LGBURitSceneType.BURitSceneType_game_gift_bonus, "test");
        }

        /// <summary>
        /// Leaves the slot filled, like ShowFullScreenVideoAd. LGRewardAdInteractionCallback
        /// empties it on close, video error, render failure or failed reward verification.
        /// </summary>
        public void ShowRewardAd()
        {
            if (lgRewardVideoAd == null)
            {
                Debug.LogError("请先加载广告");
                ToastManager.Instance.ShowToast("请先加载广告");
                return;
            }
            lgRewardVideoAd.ShowRewardVideoAd();
        }

        /// <summary>
        /// Custom scene type with the fixed name "custorm_scene". It reads the same slot as
        /// ShowRewardAd.
        /// </summary>
        public void ShowRewardAdWithScene()
        {
            if (lgRewardVideoAd == null)
            {
                Debug.LogError("请先加载广告");
                ToastManager.Instance.ShowToast("请先加载广告");
                return;
            }
            lgRewardVideoAd.ShowRewardAdWithScene(LGBURitSceneType.BURitSceneType_custom, "custorm_scene");
        }

        /// <summary>
        /// Shared loader for all four full screen entry points, plain and express. The guard blocks
        /// a new request while any full screen ad is held in lgFullScreenVideoAd.
        /// </summary>
        private void LoadFullScreenVideoAd(int orientation, string codeID, bool isExpressAd = false)
        {
            if (lgFullScreenVideoAd != null)
            {
                Debug.LogError("广告已经加载");
                ToastManager.Instance.ShowToast("广告已经加载");
                return;
            }
            var adManager = LightGameSdkHelper.LightGameSDK.GetADManager();
            var option = new LGFullScreenVideoAdDTO();
            // The express flag is the only value that differs between the plain and express
            // callers. Code id, 1080x1920 image size and orientation are set the same way for
            // both.
            option.SetCurrentAdIsExpress(isExpressAd);
            option.SetCodeID(codeID);
            option.SetExpectedImageSize(new LGBaseConfigAdDTO.ExpectedImageSize(1080, 1920));
            option.SetVideoPlayOrientation(orientation);
            // Passes Instance where the other loaders pass this. The guard above reads
            // this.lgFullScreenVideoAd, so Instance and this must be the same object for the guard
            // to see the loaded ad.
            adManager.LoadFullScreenVideoAd(option, new LGFullScreenVideoAdCallback(Instance));
        }





        /// <summary>
        /// Shared loader for the plain and express reward entry points. The user id, reward name,
        /// amount 5, extra string and 1080x1920 image size are fixed for every call.
        /// </summary>
        private void LoadRewardAd(int orientation, string codeID, bool isExpressAd = false)
        {
            // Blocks a second reward request, plain or express, while lgRewardVideoAd still holds
            // an ad.
            if (lgRewardVideoAd != null)
            {
                Debug.LogError("广告已经加载");
                ToastManager.Instance.ShowToast("广告已经加载");
                return;
            }
            var adManager = LightGameSdkHelper.LightGameSDK.GetADManager();
            var option = new LGRewardVideoAdDTO();
            option.SetCurrentAdIsExpress(isExpressAd);
            option.SetCodeID(codeID);
            option.SetUserID("user123");
            option.SetRewardName("金币");
            option.SetRewardAmount(5);
            option.SetExtra("media_extra");
            option.SetExpectedImageSize(new LGBaseConfigAdDTO.ExpectedImageSize(1080, 1920));
            option.SetVideoPlayOrientation(orientation);
            // LGRewardVideoAdCallback stores the loaded ad. If OnError fires instead, nothing is
            // stored, the slot stays null, and the load can be retried.
            adManager.LoadRewardVideoAd(option, new LGRewardVideoAdCallback(this));
        }


        #endregion

        /// <summary>
        /// Load callback for requests sent by LoadFullScreenVideoAd. On success it wires up the ad
        /// and fills lgFullScreenVideoAd on the owning instance.
        /// </summary>
        private sealed class LGFullScreenVideoAdCallback : ILGFullScreenVideoAdCallback
        {
            private AdFunctionScript _adFunctionScript;

            public LGFullScreenVideoAdCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            /// <summary>
            /// Only reports the error. lgFullScreenVideoAd is never set, so the guard in
            /// LoadFullScreenVideoAd lets another load through.
            /// </summary>
            void ILGFullScreenVideoAdCallback.OnError(int code, string message)
            {
                String error = "OnFullScreenError-- code : " + code + "--message : " + message;
                Debug.LogError(error);
                ToastManager.Instance.ShowToast(error);
            }

            void ILGFullScreenVideoAdCallback.OnFullScreenVideoAdLoad(System.Object ad)
            {
                Debug.Log("OnFullScreenAdLoad");
                ToastManager.Instance.ShowToast("OnFullScreenAdLoad");
                // The ad arrives typed as object and is cast to LGFullScreenVideoAd. A different
                // runtime type would throw InvalidCastException here, before anything is stored.
                LGFullScreenVideoAd lgFullScreenAd = (LGFullScreenVideoAd)ad;
                // Interaction and download callbacks are attached before the ad is stored. The ad
                // is therefore fully wired by the time a show method can first see it.
                lgFullScreenAd.SetInteractionCallback(new LGFullScreenAdInteractionCallback(_adFunctionScript));
                lgFullScreenAd.SetDownloadCallback(new LGAppDownloadCallback());
                
                _adFunctionScript.lgFullScreenVideoAd = lgFullScreenAd;
                Debug.Log("type:"+ _adFunctionScript.lgFullScreenVideoAd.GetInteractionType());
            }
        }

        /// <summary>
        /// Interaction callback for the full screen video ads held in lgFullScreenVideoAd. Render
        /// failure, close and video error each empty that slot, and the other events only report.
        /// </summary>
        private sealed class LGFullScreenAdInteractionCallback : ILGFullScreenVideoAdInteractionCallback
        {
            private AdFunctionScript _adFunctionScript;

            public LGFullScreenAdInteractionCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            public void OnViewRenderSucc()
            {

            }

            /// <summary>
            /// A render failure empties the slot, so the next full screen load is accepted.
            /// </summary>
            public void OnViewRenderFail(int code, string message)
            {
                String msg = "code : " + code + "--message = " + message;
                Log.D(msg);
                ToastManager.Instance.ShowToast(msg);
                _adFunctionScript.lgFullScreenVideoAd = null;
            }

            public void OnAdShow()
            {
                Debug.Log("fullScreenVideoAd show");
                ToastManager.Instance.ShowToast("fullScreenVideoAd show");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("fullScreenVideoAd bar click");
                ToastManager.Instance.ShowToast("fullScreenVideoAd bar click");
            }

            /// <summary>
            /// Closing is the normal way the slot is freed after a successful show.
            /// </summary>
            public void OnAdClose()
            {
                Debug.Log("fullScreenVideoAd close");
                ToastManager.Instance.ShowToast("fullScreenVideoAd close");
                _adFunctionScript.lgFullScreenVideoAd = null;
            }

            public void OnVideoComplete()
            {
                Debug.Log("fullScreenVideoAd complete");
                ToastManager.Instance.ShowToast("fullScreenVideoAd complete");
            }

            /// <summary>
            /// A playback error also frees the slot, so a broken ad is not shown again.
            /// </summary>
            public void OnVideoError()
            {
                Debug.Log("fullScreenVideoAd OnVideoError");
                ToastManager.Instance.ShowToast("fullScreenVideoAd OnVideoError");
                _adFunctionScript.lgFullScreenVideoAd = null;
            }

            /// <summary>
            /// Skipping, like completing, leaves the slot filled. It is freed by the OnAdClose that
            /// follows.
            /// </summary>
            public void OnSkippedVideo()
            {
                Debug.Log("fullScreenVideoAd OnSkippedVideo");
                ToastManager.Instance.ShowToast("fullScreenVideoAd skipped");
            }
        }

        /// <summary>
        /// Download progress listener attached to every loaded video ad. It logs, and apart from
        /// OnIdle it also shows a toast; it changes no state.
        /// </summary>
        private sealed class LGAppDownloadCallback : ILGAppDownloadCallback
        {
            public void OnIdle()
            {
                Debug.Log("OnIdle");
            }

            public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("下载中，点击下载区域暂停");
                ToastManager.Instance.ShowToast("下载中，点击下载区域暂停");
            }

            public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("下载暂停，点击下载区域继续");
                ToastManager.Instance.ShowToast("下载暂停，点击下载区域继续");
            }

            public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.LogError("下载失败，点击下载区域重新下载");
                ToastManager.Instance.ShowToast("下载失败，点击下载区域重新下载");

            }

            public void OnDownloadFinished(long totalBytes, string fileName, string appName)
            {
                Debug.Log("下载完成，点击下载区域重新下载");
                ToastManager.Instance.ShowToast("下载完成，点击下载区域重新下载");
            }

            public void OnInstalled(string fileName, string appName)
            {
                Debug.Log("安装完成，点击下载区域打开");
                ToastManager.Instance.ShowToast("安装完成，点击下载区域打开");
            }
        }

        /// <summary>
        /// Load callback for requests sent by LoadRewardAd, both plain and express. On success it
        /// fills lgRewardVideoAd.
        /// </summary>
        private sealed class LGRewardVideoAdCallback : ILGRewardVideoAdCallback
        {
            private AdFunctionScript _adFunctionScript;

            public LGRewardVideoAdCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            /// <summary>
            /// Only reports the error, leaving lgRewardVideoAd null so the reward load can be
            /// retried.
            /// </summary>
            public void OnError(int code, string message)
            {
                String error = "OnRewardError-- code : " + code + "--message : " + message;
                Debug.LogError(error);
                ToastManager.Instance.ShowToast(error);
            }

            public void OnRewardVideoAdLoad(System.Object ad)
            {
                Debug.Log("OnRewardVideoAdLoad");
                // Cast from object to LGRewardVideoAd. A mismatched type would throw here, before
                // the slot is set.
                LGRewardVideoAd rewardVideoAd = (LGRewardVideoAd)ad;

                ToastManager.Instance.ShowToast("OnRewardVideoAdLoad");

                rewardVideoAd.SetInteractionCallback(new LGRewardAdInteractionCallback(_adFunctionScript), false);
                rewardVideoAd.SetDownloadCallback(new LGAppDownloadCallback());

                // Storing the ad is what makes LoadRewardAd refuse new loads and lets the show
                // methods proceed.
                _adFunctionScript.lgRewardVideoAd = rewardVideoAd;
                Debug.Log("type:" + _adFunctionScript.lgRewardVideoAd.GetInteractionType());
            }
        }

        /// <summary>
        /// Interaction callback for the ad in lgRewardVideoAd. Render failure, failed verification,
        /// close and video error each empty the slot.
        /// </summary>
        private sealed class LGRewardAdInteractionCallback : ILGRewardAdInteractionCallback
        {
            private AdFunctionScript _adFunctionScript;

            public LGRewardAdInteractionCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            public void OnViewRenderSucc()
            {

            }

            /// <summary>
            /// A render failure empties the reward slot so a new load is allowed.
            /// </summary>
            public void OnViewRenderFail(int code, string message)
            {
                String msg = "code : " + code + "--message = " + message;
                Log.D(msg);
                ToastManager.Instance.ShowToast(msg);
                _adFunctionScript.lgRewardVideoAd = null;
            }

            /// <summary>
            /// A failed verification empties the slot before the toast, so a new reward ad can be
            /// loaded.
            /// </summary>
            public void OnRewardVerifyFail()
            {
                _adFunctionScript.lgRewardVideoAd = null;
                ToastManager.Instance.ShowToast("OnRewardVerifyFail ");
            }

            public void OnAdShow()
            {
                Debug.Log("rewardVideoAd show");
                ToastManager.Instance.ShowToast("rewardVideoAd show");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("rewardVideoAd bar click");
                ToastManager.Instance.ShowToast("rewardVideoAd bar click");
            }

            /// <summary>
            /// Closing frees lgRewardVideoAd after a normal show.
            /// </summary>
            public void OnAdClose()
            {
                Debug.Log("rewardVideoAd close");
                ToastManager.Instance.ShowToast("rewardVideoAd close");
                _adFunctionScript.lgRewardVideoAd = null;
            }

            public void OnVideoComplete()
            {
                Debug.Log("rewardVideoAd complete");
                ToastManager.Instance.ShowToast("rewardVideoAd complete");
            }

            /// <summary>
            /// A playback error frees the slot, so the failed ad object is dropped.
            /// </summary>
            public void OnVideoError()
            {
                Debug.LogError("rewardVideoAd error");
                ToastManager.Instance.ShowToast("rewardVideoAd error");
                _adFunctionScript.lgRewardVideoAd = null;
            }

            /// <summary>
            /// Only reports the verify flag, amount and name as received. No reward is granted here
            /// and the slot is left unchanged.
            /// </summary>
            public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                var msg = "verify:" + rewardVerify + " amount:" + rewardAmount + " name:" + rewardName;
                Debug.Log(msg);
                ToastManager.Instance.ShowToast(msg);
            }

            /// <summary>
            /// Logs without a toast and leaves the slot set. It is freed by OnAdClose.
            /// </summary>
            public void OnSkippedVideo()
            {
                Debug.Log("rewardVideoAd OnSkippedVideo");
            }
        }

        /// <summary>
        /// Splash load listener that shows each loaded splash at once, through the SDK ad manager
        /// and a new SplashAdInteractionCallback.
        /// </summary>
        private class SplashAdCallback : ILGSplashAdListener
        {
            private AdFunctionScript _adFunctionScript;

            public SplashAdCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            /// <summary>
            /// Only reports the failure with its code and message.
            /// </summary>
            public void OnError(int code, string message)
            {
                String error = "example splash load OnFail:" + code + ",errMsg:" + message;
                Debug.Log(error);
                ToastManager.Instance.ShowToast(error);
            }

            public void OnSplashAdLoad(LGSplashAd ad)
            {
                Debug.Log("example splash  load onSuccess:");
                LightGameSdkHelper.LightGameSDK.GetADManager().ShowSplashAd(ad, new SplashAdInteractionCallback());
                ToastManager.Instance.ShowToast("splash  load onSuccess");
            }
        }

        /// <summary>
        /// Listener used by LoadStrategySplashAd. Beyond what SplashAdCallback does, it adds
        /// OnTriggerSplashStrategy, and it logs through Log instead of Debug.
        /// </summary>
        private sealed class StrategySplashAdCallback : ILGStrategySplashAdListener
        {
            private AdFunctionScript _adFunctionScript;

            public StrategySplashAdCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            public void OnError(int code, string message)
            {
                String error = "example splash load OnFail:" + code + ",errMsg:" + message;
                Log.E(error);
                ToastManager.Instance.ShowToast(error);
            }

            /// <summary>
            /// Shows the splash as soon as it loads. No field stores it, so nothing limits how many
            /// splashes can be shown.
            /// </summary>
            public void OnSplashAdLoad(LGSplashAd ad)
            {
                Log.D("example splash  load onSuccess:");
                LightGameSdkHelper.LightGameSDK.GetADManager().ShowSplashAd(ad, new SplashAdInteractionCallback());
                ToastManager.Instance.ShowToast("splash  load onSuccess");
            }

            /// <summary>
            /// Reports the strategy code and message only, without changing any state.
            /// </summary>
            public void OnTriggerSplashStrategy(int code, string message)
            {
                String info = "OnTriggerSplashStrategy code:{" + code + "} | message:{" + message + "}";
                Log.D(info);
                ToastManager.Instance.ShowToast(info);
            }
        }

        /// <summary>
        /// Splash interaction listener. Every method logs and toasts, and none touches the state of
        /// this class.
        /// </summary>
        private sealed class SplashAdInteractionCallback : ILGSplashAdInteractionListener
        {
            public void OnAdClicked(int var2)
            {
                Debug.Log("example splash Clicked.");
                ToastManager.Instance.ShowToast("example splash Clicked.");
            }

            public void OnAdShow(int var2)
            {
                Debug.Log("example splash show.");
                ToastManager.Instance.ShowToast("example splash show.");
            }

            public void OnAdSkip()
            {
                Debug.Log("example splash skip.");
                ToastManager.Instance.ShowToast("example splash skip.");
            }

            public void OnAdTimeOver()
            {
                Debug.Log("example splash timeOver.");
                ToastManager.Instance.ShowToast("example splash timeOver.");
            }

            public void OnAdClose()
            {
                Debug.Log("example splash close.");
                ToastManager.Instance.ShowToast("example splash close.");
            }
        }

        /// <summary>
        /// Load callback for LoadNativeBannerAd. It stores the first Java ad object for
        /// ShowNativeBannerAd.
        /// </summary>
        private sealed class LGNativeBannerAdCallback : ILGNativeBannerAdCallback
        {
            private AdFunctionScript adFunctionScript;

            public LGNativeBannerAdCallback(AdFunctionScript adFunctionScript)
            {
                this.adFunctionScript = adFunctionScript;
            }

            /// <summary>
            /// Only reports the error. lgNativeBannerAdObj stays null, so another banner load is
            /// allowed.
            /// </summary>
            void ILGNativeBannerAdCallback.OnError(int code, string message)
            {
                String error = "OnNativeAdError--message: " + message + "--code = " + code;
                Debug.LogError(error);
                ToastManager.Instance.ShowToast(error);
            }

            /// <summary>
            /// The Java list carries the loaded banner objects. The LGNativeAd argument is not
            /// stored.
            /// </summary>
            void ILGNativeBannerAdCallback.OnNativeAdLoad(AndroidJavaObject list, LGNativeAd ad)
            {
                // With an empty list nothing is stored and lgNativeBannerAdObj stays null. The
                // success toast below still appears, but ShowNativeBannerAd takes its not-loaded
                // branch.
                if (list.Call<int>("size") > 0)
                {
                    adFunctionScript.lgNativeBannerAdObj = list.Call<AndroidJavaObject>("get", 0);
                }
                Debug.Log("OnNativeAdLoad");
                ToastManager.Instance.ShowToast("OnNativeAdLoad");
            }
        }

        //处理原生banner交互
        private sealed class NativeAdInteractionCallback : ILGNativeAdInteractionCallback
        {
            /// <summary>
            /// Show, click and dismiss in this class each only log and toast. None of them changes
            /// the banner slot.
            /// </summary>
            public void OnAdShow()
            {
                Debug.Log("NativeAd show");
                ToastManager.Instance.ShowToast("NativeAd show");
            }

            public void OnAdClicked()
            {
                Debug.Log("NativeAd click");
                ToastManager.Instance.ShowToast("NativeAd click");
            }

            public void OnAdDismiss()
            {
                Debug.Log("NativeAd close");
                ToastManager.Instance.ShowToast("NativeAd close");
            }
        }

        //处理原生banner dislike交互
        private sealed class LGDislikeInteractionCallback : ILGDislikeInteractionCallback
        {
            /// <summary>
            /// Formats the dislike id and reason into one message. OnCancel below does nothing.
            /// </summary>
            public void OnSelected(int var1, string var2)
            {
                String info = "OnNativeAdDislike ID:{" + var1 + "} | Reason:{" + var2 + "}";
                Debug.Log(info);
                ToastManager.Instance.ShowToast(info);
            }

            public void OnCancel()
            {
            }
        }

        /// <summary>
        /// Dislike callback that ShowExpressAd passes. Unlike LGDislikeInteractionCallback, it also
        /// shows a toast on cancel.
        /// </summary>
        private sealed class ExpressDislikeInteractionCallback : ILGDislikeInteractionCallback
        {
            public void OnSelected(int var1, string var2)
            {
                String info = "express AdDislike---ID:{" + var1 + "} | Reason:{" + var2 + "}";
                Debug.Log(info);
                ToastManager.Instance.ShowToast(info);
            }

            public void OnCancel()
            {
                ToastManager.Instance.ShowToast("express OnCancel");
            }
        }

        /// <summary>
        /// Load callback used by LoadExpressFullScreenAd. It casts the ad to LGExpressFullscreenAd
        /// and fills lgExpressFullScreenAd.
        /// </summary>
        private sealed class LGExpressFullScreenAdCallback : ILGFullScreenVideoAdCallback
        {
            private AdFunctionScript _adFunctionScript;

            public LGExpressFullScreenAdCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            /// <summary>
            /// Only reports the error, leaving lgExpressFullScreenAd null so
            /// LoadExpressFullScreenAd can run again.
            /// </summary>
            void ILGFullScreenVideoAdCallback.OnError(int code, string message)
            {
                String error = "OnExpressFullScreenError--message: " + message + "--code = " + code;
                Debug.LogError(error);
                ToastManager.Instance.ShowToast(error);
            }

            void ILGFullScreenVideoAdCallback.OnFullScreenVideoAdLoad(System.Object ad)
            {
                Debug.Log("OnExpressFullScreenAdLoad");
                ToastManager.Instance.ShowToast("OnExpressFullScreenAdLoad");
                // A runtime type other than LGExpressFullscreenAd throws at this cast, before the
                // slot is set.
                LGExpressFullscreenAd expressFullScreenAd = (LGExpressFullscreenAd)ad;
                expressFullScreenAd.SetInteractionCallback(new LGExpressFullScreenAdInteractionCallback(_adFunctionScript));
                expressFullScreenAd.SetDownloadCallback(new LGAppDownloadCallback());
                // Once stored, the ad makes the guard in LoadExpressFullScreenAd refuse further
                // loads until an interaction callback clears it.
                _adFunctionScript.lgExpressFullScreenAd = expressFullScreenAd;
                Debug.Log("type:" + _adFunctionScript.lgExpressFullScreenAd.GetInteractionType());
            }
        }

        /// <summary>
        /// Interaction callback for lgExpressFullScreenAd. Render failure, close and video error
        /// each empty that slot.
        /// </summary>
        private sealed class LGExpressFullScreenAdInteractionCallback : ILGFullScreenVideoAdInteractionCallback
        {
            private AdFunctionScript _adFunctionScript;

            public LGExpressFullScreenAdInteractionCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            public void OnViewRenderSucc()
            {

            }

            /// <summary>
            /// A render failure frees lgExpressFullScreenAd for the next express full screen load.
            /// </summary>
            public void OnViewRenderFail(int code, string message)
            {
                String msg = "code : " + code + "--message = " + message;
                Log.D(msg);
                ToastManager.Instance.ShowToast(msg);
                _adFunctionScript.lgExpressFullScreenAd = null;
            }

            public void OnAdShow()
            {
                Debug.Log("ExpressfullScreenVideoAd show");
                ToastManager.Instance.ShowToast("fullScreenVideoAd show");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("ExpressfullScreenVideoAd bar click");
                ToastManager.Instance.ShowToast("ExpressfullScreenVideoAd bar click");
            }

            /// <summary>
            /// Closing frees lgExpressFullScreenAd after a normal show.
            /// </summary>
            public void OnAdClose()
            {
                Debug.Log("ExpressfullScreenVideoAd close");
                ToastManager.Instance.ShowToast("ExpressfullScreenVideoAd close");
                _adFunctionScript.lgExpressFullScreenAd = null;
            }

            public void OnVideoComplete()
            {
                Debug.Log("ExpressfullScreenVideoAd complete");
                ToastManager.Instance.ShowToast("ExpressfullScreenVideoAd complete");
            }

            /// <summary>
            /// A playback error frees lgExpressFullScreenAd.
            /// </summary>
            public void OnVideoError()
            {
                Debug.Log("ExpressfullScreenVideoAd OnVideoError");
                ToastManager.Instance.ShowToast("ExpressfullScreenVideoAd OnVideoError");
                _adFunctionScript.lgExpressFullScreenAd = null;
            }

            public void OnSkippedVideo()
            {
                Debug.Log("ExpressfullScreenVideoAd OnSkippedVideo");
                ToastManager.Instance.ShowToast("ExpressfullScreenVideoAd skipped");
            }
        }

        /// <summary>
        /// Load callback used by LoadExpressRewardAd. It casts the ad to LGExpressRewardAd and
        /// fills lgExpressRewardAd.
        /// </summary>
        private sealed class LGExpressRewardAdCallback : ILGRewardVideoAdCallback
        {
            private AdFunctionScript adFunctionScript;

            public LGExpressRewardAdCallback(AdFunctionScript adFunctionScript)
            {
                this.adFunctionScript = adFunctionScript;
            }

            /// <summary>
            /// Only reports the error, so lgExpressRewardAd stays null and a retry is possible.
            /// </summary>
            void ILGRewardVideoAdCallback.OnError(int code, string message)
            {
                String error = "OnExpressRewardAdError--message: " + message + "--code = " + code;
                Debug.LogError(error);
                ToastManager.Instance.ShowToast(error);
            }

            void ILGRewardVideoAdCallback.OnRewardVideoAdLoad(System.Object ad)
            {
                Debug.Log("OnExpressRewardAdLoad");
                ToastManager.Instance.ShowToast("OnExpressRewardAdLoad");
                // A runtime type other than LGExpressRewardAd throws at this cast, before anything
                // is stored.
                LGExpressRewardAd expressRewardAd = (LGExpressRewardAd)ad;
                expressRewardAd.SetInteractionCallback(new LGExpressRewardAdInteractionCallback(adFunctionScript));
                expressRewardAd.SetDownloadCallback(new LGAppDownloadCallback());
                // Storing the ad blocks further LoadExpressRewardAd calls until an interaction
                // callback clears the slot.
                adFunctionScript.lgExpressRewardAd = expressRewardAd;
                Debug.Log("type:" + adFunctionScript.lgExpressRewardAd.GetInteractionType());
            }
        }

        /// <summary>
        /// Interaction callback for lgExpressRewardAd. Render failure, failed verification, close
        /// and video error each empty that slot.
        /// </summary>
        private sealed class LGExpressRewardAdInteractionCallback : ILGRewardAdInteractionCallback
        {
            private AdFunctionScript _adFunctionScript;

            public LGExpressRewardAdInteractionCallback(AdFunctionScript adFunctionScript)
            {
                this._adFunctionScript = adFunctionScript;
            }

            public void OnViewRenderSucc()
            {

            }

            /// <summary>
            /// A render failure frees lgExpressRewardAd for a new load.
            /// </summary>
            public void OnViewRenderFail(int code, string message)
            {
                String msg = "code : " + code + "--message = " + message;
                Log.D(msg);
                ToastManager.Instance.ShowToast(msg);
                _adFunctionScript.lgExpressRewardAd = null;
            }

            /// <summary>
            /// Empties lgExpressRewardAd before the toast, which allows the next
            /// LoadExpressRewardAd.
            /// </summary>
            public void OnRewardVerifyFail()
            {
                _adFunctionScript.lgExpressRewardAd = null;
                ToastManager.Instance.ShowToast("OnRewardVerifyFail");
            }

            public void OnAdShow()
            {
                Debug.Log("expressRewardAd show");
                ToastManager.Instance.ShowToast("expressRewardAd show");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("expressRewardAd bar click");
                ToastManager.Instance.ShowToast("expressRewardAd bar click");
            }

            /// <summary>
            /// Closing frees lgExpressRewardAd after a normal show.
            /// </summary>
            public void OnAdClose()
            {
                Debug.Log("expressRewardAd close");
                ToastManager.Instance.ShowToast("expressRewardAd close");
                _adFunctionScript.lgExpressRewardAd = null;
            }

            public void OnVideoComplete()
            {
                Debug.Log("expressRewardAd complete");
                ToastManager.Instance.ShowToast("expressRewardAd complete");
            }

            /// <summary>
            /// A playback error frees lgExpressRewardAd.
            /// </summary>
            public void OnVideoError()
            {
                Debug.LogError("expressRewardAd play error");
                ToastManager.Instance.ShowToast("expressRewardAd play error");
                _adFunctionScript.lgExpressRewardAd = null;
            }

            /// <summary>
            /// Only reports what it receives. No reward is applied and the slot is not touched.
            /// </summary>
            public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                var msg = "verify:" + rewardVerify + " amount:" + rewardAmount + " name:" + rewardName;
                Debug.Log(msg);
                ToastManager.Instance.ShowToast(msg);
            }

            /// <summary>
            /// Logs only. The slot is freed by the close that follows.
            /// </summary>
            public void OnSkippedVideo()
            {
                Debug.Log("expressrewardAd OnSkippedVideo for Android");
            }
        }

        //开发者需要实现LGExpress AdLoadListener接口，加载回调
        private sealed class ExpressAdCallback : ILGExpressAdListener
        {
            private AdFunctionScript adFunctionScript;

            /// <summary>
            /// Created once per LoadExpressAd call, holding the owning instance so the loaded ad
            /// can be written back to it.
            /// </summary>
            public ExpressAdCallback(AdFunctionScript adFunctionScript)
            {
                this.adFunctionScript = adFunctionScript;
            }

            /// <summary>
            /// Only reports the failure. lgExpressAdObj stays null, so LoadExpressAd can be called
            /// again.
            /// </summary>
            public void OnError(int code, String message)
            {
                String error = "example express load OnFail:" + code + ",errMsg:" + message;
                Debug.Log(error);
                ToastManager.Instance.ShowToast(error);
            }

            /// <summary>
            /// Keeps the wrapper and takes element 0 of its Java handle list as the object to show,
            /// although the request asked for three ads.
            /// </summary>
            public void OnExpressAdLoad(LGExpressAd ad)
            {
                Debug.Log("example express  load onSuccess:");
                ToastManager.Instance.ShowToast("example express  load onSuccess:");
                adFunctionScript.lgExpressAd = ad;
                var handle = ad.handle;  //源生广告对象
                var size = handle.Call<int>("size");
                // Filling lgExpressAdObj puts LoadExpressAd into its already-loaded branch and
                // lets ShowExpressAd go ahead.
                adFunctionScript.lgExpressAdObj = handle.Call<AndroidJavaObject>("get", 0);
            }
        }

        //信息流广告交互接口
        private sealed class ExpressAdInteractionCallback : ILGExpressAdInteractionListener
        {
            private AdFunctionScript adFunctionScript;
            /// <summary>
            /// A new instance is created for each ShowExpressAd call, holding the owning instance
            /// for its write-backs.
            /// </summary>
            public ExpressAdInteractionCallback(AdFunctionScript adFunctionScript)
            {
                this.adFunctionScript = adFunctionScript;
            }
            /// <summary>
            /// Records the rendered height and replaces lgExpressAd with the ad reported here.
            /// lgExpressAdObj is not restored, so the shown ad still cannot be shown a second time.
            /// </summary>
            public void OnAdViewRenderSucc(LGExpressAd ad, float width, float height)
            {
                Debug.Log("example express ViewRenderSuccess index : " + ad.index);
                adFunctionScript.lgExpressAdHeight = height;
                adFunctionScript.lgExpressAd = ad;
            }

            /// <summary>
            /// Only reports the render error. ShowExpressAd has already cleared lgExpressAdObj, so
            /// a new LoadExpressAd is accepted.
            /// </summary>
            public void OnAdViewRenderError(LGExpressAd ad, int code, string message)
            {
                String msg = string.Format("ViewRender error:{0}:{1}", code, message);
                Debug.Log(msg);
                ToastManager.Instance.ShowToast(msg);
            }

            /// <summary>
            /// Show and click only log and toast, leaving the feed ad fields unchanged.
            /// </summary>
            public void OnAdShow(LGExpressAd ad)
            {
                Debug.Log("example express show");
                ToastManager.Instance.ShowToast("example express show");
            }

            public void OnAdClicked(LGExpressAd ad)
            {
                Debug.Log("example express clicked");
                ToastManager.Instance.ShowToast("example express clicked");
            }
        }
    }
}
