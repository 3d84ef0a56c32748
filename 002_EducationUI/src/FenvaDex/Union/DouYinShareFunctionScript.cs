/*
 * Builds share requests and sends them through the SDK. Picture and video items go through
 * DyShare, which builds an LGDouyinShareDTO from three parts: files under the SDK base directory,
 * the current Android activity's class name and a mini-app card. It then hands the DTO to
 * DouYinShare with a result callback. The high-quality item skips DTO building and calls
 * HighQualityVideoShare with a result callback and a preview callback. The callbacks only log and
 * toast, and nothing is kept between calls.
 */
using System.Collections.Generic;
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class DouYinShareFunctionScript : Singeton<DouYinShareFunctionScript>, IFunctionDispatcher
    {
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "share_pictures":
                {
                    DyShare(LGDouyinShareDTO.Type.PICTURE);
                    break;
                }
                case "share_video":
                {
                    DyShare(LGDouyinShareDTO.Type.VIDEO);
                    break;
                }
                // No file paths, back class or mini-app card are set on this path; only the two
                // callbacks are passed.
                case "on_click_quality_video_sharing":
                {
                    LightGameSDK.GetSDK().HighQualityVideoShare(
                        new HighQualityQuickShareCallback(),
                        new DouyinShareVideoPreviewCallback());
                    break;
                }
            }
        }

        /// <summary>
        /// Asks the activity for its ComponentName and returns that name's fully qualified class
        /// name. The using block disposes the Java-side ComponentName reference once the string has
        /// been read.
        /// </summary>
        private string GetActivityClassPath(AndroidJavaObject activityObj)
        {
            using (var componentName = activityObj.Call<AndroidJavaObject>("getComponentName"))
            {
                return componentName.Call<string>("getClassName");
            }
        }
    
        /// <summary>
        /// Builds a fresh mini-app card on each call from a fixed title, description, app id and
        /// launch URL. DyShare attaches it to every picture and video share.
        /// </summary>
        public LGDouyinShareDTO.DyMicroAPPInfo BuildDyMicroAPPInfo()
        {
            var appInfo = new LGDouyinShareDTO.DyMicroAPPInfo();
            appInfo.SetAppTitle("示例小程序标题");
            appInfo.SetDescription("示例小程序描述");
            appInfo.SetAppId("YOUR_MICRO_APP_ID");
            appInfo.SetAppUrl("sslocal://microapp?app_id=YOUR_MICRO_APP_ID");
            return appInfo;
        }

        private void DyShare(LGDouyinShareDTO.Type type)
        {
            // The support check result is only logged; the share goes ahead whatever it reports.
            var result = LightGameSDK.GetSDK().CheckSupDouYinShare();
            Debug.Log("supDouYinShare:" + result);
            LGDouyinShareDTO douyinShareDTO = new LGDouyinShareDTO();
            string baseDir = LGDouyinShareDTO.GetBaseDir();
            // An empty or null base directory stops the share with a toast about the SD card,
            // before any DTO field is set.
            if (string.IsNullOrEmpty(baseDir))
            {
                ToastManager.Instance.ShowToast("sd card is not ready");
                return;
            }

            // Only VIDEO and PICTURE set a share type and file paths; any other type still reaches
            // SetBackClass and DouYinShare with neither set.
            if (type == LGDouyinShareDTO.Type.VIDEO)
            {
                douyinShareDTO.SetShareType(LGDouyinShareDTO.Type.VIDEO);
                // Paths are joined by plain concatenation, so baseDir needs a trailing separator:
                // "/x/" gives "/x/fenvadex.mp4", while "/x" would give "/xfenvadex.mp4".
                douyinShareDTO.AddFilePath(baseDir + "fenvadex.mp4");
            }
            else if (type == LGDouyinShareDTO.Type.PICTURE)
            {
                douyinShareDTO.SetShareType(LGDouyinShareDTO.Type.PICTURE);
                douyinShareDTO.AddFilePath(baseDir + "byte_dance1.jpg");
                douyinShareDTO.AddFilePath(baseDir + "byte_dance2.jpg");
                douyinShareDTO.AddFilePath(baseDir + "byte_dance3.jpg");
            }
            //用于回抖音时跳转Activity 填路径
            douyinShareDTO.SetBackClass(GetActivityClassPath(LightGameSDK.GetActivity()));
            //显示小程序小卡片有影响，brd没设置小程序之前请先填请置道具没有小程序之前
            douyinShareDTO.SetDyMicroAPPInfo(BuildDyMicroAPPInfo());
            LightGameSDK.GetSDK().DouYinShare(douyinShareDTO, new DouYinShareCallback());
        }

        /// <summary>
        /// Reports the outcome of a DyShare request. Failure and success both show Errno and
        /// ErrMsg, and success adds StayInDouYin.
        /// </summary>
        private class DouYinShareCallback :
            ILGDouYinShareCallback
        {
            public void OnFail(LGDouYinShareResult shareResult)
            {
                string failInfo =
                    "DouYinShare OnFail:" + shareResult.Errno + ",errMsg:" + shareResult.ErrMsg;
                Debug.Log(failInfo);
                ToastManager.Instance.ShowToast(failInfo);
            }

            public void OnSuc(LGDouYinShareResult shareResult)
            {
                string successInfo = "DouYinShare OnSuc StayInDouYin:" + shareResult.Errno +
                                     ",errmsg:" + shareResult.ErrMsg +
                                     ",StayInDouYin:" + shareResult.StayInDouYin;
                Debug.Log(successInfo);
                ToastManager.Instance.ShowToast(successInfo);
            }

            public void OnSaveAlbum(List<string> filePathList)
            {
                Debug.Log("DouYinShare OnSaveAlbum");
                foreach (var item in filePathList)
                {
                    Debug.Log("DouYinShare OnSaveAlbum item:" + item);
                }

                // Concatenating the list prints its type name, not its contents; the individual
                // paths appear only in the log lines above.
                ToastManager.Instance.ShowToast("DouYinShare OnSaveAlbum filePathList : " + filePathList);
            }
        }

        /// <summary>
        /// Logs and toasts when the preview screen of the high-quality share is about to open or
        /// close.
        /// </summary>
        private class DouyinShareVideoPreviewCallback :
            ILGDouyinShareVideoPreviewCallback
        {
            public void OnPreviewWillShow()
            {
                Debug.Log("video preview will show..");
                ToastManager.Instance.ShowToast("video preview will show..");
            }

            public void OnPreviewWillClose()
            {
                Debug.Log("video preview will close..");
                ToastManager.Instance.ShowToast("video preview will close..");
            }
        }

        /// <summary>
        /// Receives the start, error (code and message) and success events of the share started by
        /// "on_click_quality_video_sharing".
        /// </summary>
        private class HighQualityQuickShareCallback :
            ILGHighQualityDouyinShareCallback
        {
            public void OnStartShare()
            {
                Debug.Log("HighQuality start share..");
                ToastManager.Instance.ShowToast("HighQuality start share..");
            }

            public void OnError(int code, string msg)
            {
                string tip = $"HighQuality video share fail:{code}:{msg}";
                Debug.Log(tip);
                ToastManager.Instance.ShowToast(tip);
            }

            public void OnSuc()
            {
                Debug.Log("HighQuality video share suc");
                ToastManager.Instance.ShowToast("HighQuality video share suc");
            }
        }
    }
}
