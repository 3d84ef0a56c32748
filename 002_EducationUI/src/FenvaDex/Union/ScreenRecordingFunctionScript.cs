/*
 * Controls SDK screen recording and a quick share of the finished recording. The start, pause,
 * continue and end items each send one LGScreenRecordOperate through ScreenRecord, and every send
 * gets a new ScreenRecordCallback that holds this script. When that callback's OnSuc runs, it
 * writes the file path and a completion flag back into this script. RecordVideoQuickShare later
 * reads the path to build a video share. Starting a new recording clears both fields, so sharing
 * is refused until the next success arrives.
 */
using System.Collections.Generic;
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class ScreenRecordingFunctionScript : Singeton<ScreenRecordingFunctionScript>, IFunctionDispatcher
    {
        /// <summary>
        /// Set to true by ScreenRecordCallback.OnSuc and reset to false on "start".
        /// </summary>
        bool isRecorderComplete = false;
        /// <summary>
        /// Holds the path of the last recording reported by OnSuc. It is null after "start" until a
        /// success arrives, and RecordVideoQuickShare refuses to share while it is null or empty.
        /// </summary>
        string RecordFilePath;

        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "start":
                {
                    // Both fields are cleared before the START request, so a path from an earlier
                    // recording cannot be shared once a new one begins.
                    isRecorderComplete = false;
                    RecordFilePath = null;
                    ScreenRecord(LGScreenRecordOperate.START);
                    ToastManager.Instance.ShowToast("start");
                    break;
                }
                case "pause":
                {
                    // Pause, continue and end send their operation without checking any local
                    // state; the result goes to a new ScreenRecordCallback.
                    ScreenRecord(LGScreenRecordOperate.PAUSE);
                    ToastManager.Instance.ShowToast("pause");
                    break;
                }
                case "continue":
                {
                    ScreenRecord(LGScreenRecordOperate.RESUME);
                    ToastManager.Instance.ShowToast("continue");
                    break;
                }
                case "end":
                {
                    ScreenRecord(LGScreenRecordOperate.STOP);
                    ToastManager.Instance.ShowToast("end");
                    break;
                }
                case "on_click_sharing_of_dou_yin":
                {
                    RecordVideoQuickShare();
                    break;
                }
            }
        }

        /// <summary>
        /// Chains getComponentName and getClassName on the activity to get its fully qualified
        /// class name. The result is used as the share's back class.
        /// </summary>
        private string GetActivityClassPath(AndroidJavaObject activityObj)
        {
            return activityObj
                .Call<AndroidJavaObject>("getComponentName")
                .Call<string>("getClassName");
        }
        /// <summary>
        /// Private copy of the mini-app card built in DouYinShareFunctionScript, with the same
        /// fixed fields.
        /// </summary>
        private LGDouyinShareDTO.DyMicroAPPInfo BuildDyMicroAPPInfo()
        {
            var appInfo = new LGDouyinShareDTO.DyMicroAPPInfo();
            appInfo.SetAppTitle("示例小程序标题");
            appInfo.SetDescription("示例小程序描述");
            appInfo.SetAppId("YOUR_MICRO_APP_ID");
            appInfo.SetAppUrl("sslocal://microapp?app_id=YOUR_MICRO_APP_ID");
            return appInfo;
        }
        // 1.开始录制视频
        private void ScreenRecord(LGScreenRecordOperate operate) {
            LGScreenRecordDTO recordDTO = new LGScreenRecordDTO();
            recordDTO.Operate =  operate;
            // The callback gets this script so that OnSuc can write the path and flag back into
            // it.
            LightGameSDK.GetSDK().ScreenRecordOperate(recordDTO,new ScreenRecordCallback(this,LightGameSDK.GetSDK()));
        }

        // 2.直接吊起开始分享高清视频，不展示预览界面
        private void RecordVideoQuickShare()
        {
            LGDouyinShareDTO douyinDTO = new LGDouyinShareDTO();
            douyinDTO.SetShareType(LGDouyinShareDTO.Type.VIDEO);
            douyinDTO.SetDyMicroAPPInfo(BuildDyMicroAPPInfo());
            // The recording check runs before the storage check, so without a recording the user
            // gets the record-first toast even when storage is unavailable.
            if (string.IsNullOrEmpty(RecordFilePath))
            {
                ToastManager.Instance.ShowToast("请先录制视频");
                return;
            }

            // Unlike in DyShare, baseDir is only checked and logged here; the recorded path is
            // used exactly as OnSuc stored it.
            string baseDir = LGDouyinShareDTO.GetBaseDir();
            if (string.IsNullOrEmpty(baseDir))
            {
                ToastManager.Instance.ShowToast("sd card is not ready");
                return;
            }

            Log.D("baseDir = " + baseDir);
            douyinDTO.AddFilePath(RecordFilePath);
            douyinDTO.SetBackClass(GetActivityClassPath(LightGameSDK.GetActivity()));
            // Sends the single recorded file as a video share with the mini-app card and back
            // class. Quick-share results and preview events go to separate callbacks.
            LightGameSDK.GetSDK().RecordQuickShare(douyinDTO, new RecordQuickShareCallback(),
                new DouyinShareVideoPreviewCallback());
        }
        // 录制视频并分享抖音 快捷方式，不展示预览界面
        private class RecordQuickShareCallback : ILGQuickDouyinShareCallback
        {
            public void OnPreviewReusult(bool result, int code, string msg)
            {
                Debug.Log("example record video preview check..result = " + result + " code= " + code + " msg= " +
                          msg);
                ToastManager.Instance.ShowToast("record video share err result = " + result + "code=" +
                                                code + " msg=" + msg);
            }

            public void OnStartShare()
            {
                string tip = "record video start share..";
                Debug.Log(tip);
                ToastManager.Instance.ShowToast(tip);
            }

            public void OnError(int code, string msg)
            {
                string tip = "example record video share fail: code = " + code + ": msg = " + msg;
                Debug.Log(tip);
                ToastManager.Instance.ShowToast(tip);
            }

            public void OnSuc(LGDouYinShareResult shareResult)
            {
                string tip = "DouYinShare OnSuc StayInDouYin:" + shareResult.Errno +
                             ",errMsg:" + shareResult.ErrMsg + ",StayInDouYin:" +
                             shareResult.StayInDouYin;
                Debug.Log(tip);
                ToastManager.Instance.ShowToast(tip);
            }

            public void OnSaveAlbum(List<string> filePathList)
            {
                string tip = "DouYinShare OnSaveAlbum";
                Debug.Log(tip);
                ToastManager.Instance.ShowToast(tip);
                foreach (var item in filePathList)
                {
                    Debug.Log("example DouYinShare OnSaveAlbum item:" + item);
                }
            }
        }
        // 录屏预览页面，手动选择分享
        private class DouyinShareVideoPreviewCallback : ILGDouyinShareVideoPreviewCallback
        {
            public void OnPreviewWillShow()
            {
                string tip = "example video preview will show..";
                Debug.Log(tip);
                ToastManager.Instance.ShowToast(tip);
            }

            public void OnPreviewWillClose()
            {
                string tip = "example video preview will close..";
                Debug.Log(tip);
                ToastManager.Instance.ShowToast(tip);
            }
        }
        // 仅开始和结束录制 
        private class ScreenRecordCallback : ILGScreenRecordCallback {
            private ScreenRecordingFunctionScript screenRecordingFunctionScript;
            private LightGameSDK lGSDK;
            public ScreenRecordCallback(ScreenRecordingFunctionScript screenRecordingFunctionScript,
                LightGameSDK lGSDK) {
                this.screenRecordingFunctionScript = screenRecordingFunctionScript;
                this.lGSDK = lGSDK;
            }

            public void OnFail(LGScreenRecordResult recordResult) {
                string tip = "example screen record OnFail : " + recordResult.Errno +
                             ",errMsg:" + recordResult.ErrMsg;
                Debug.Log (tip);
                ToastManager.Instance.ShowToast(tip);
            }

            public void OnSuc(LGScreenRecordResult recordResult) {
                string tip = "example screen record OnSuc RecordFilePath:" + recordResult.RecordFilePath
                                                                   + "- errorNo = "
                                                                   +  recordResult.Errno
                                                                   + ",errMsg:" + recordResult.ErrMsg;
                Debug.Log (tip);
                ToastManager.Instance.ShowToast (tip);
                // Any operation whose callback succeeds runs these lines. A successful pause or
                // resume therefore also overwrites RecordFilePath with the path carried in that
                // result.
                screenRecordingFunctionScript.isRecorderComplete = true;
                screenRecordingFunctionScript.RecordFilePath = recordResult.RecordFilePath;
            }

            /// <summary>
            /// Progress and auto-stop events are accepted but ignored, so a recording that stops on
            /// its own does not set RecordFilePath.
            /// </summary>
            public void OnEditingProgress(int progress) {
                
            }

            public void AutoStopRecod(LGScreenRecordResult recordResult) {
                
            }
        }
    }
}
