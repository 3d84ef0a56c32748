/*
 * Serves as the entry point for menu clicks. HandleItemClick takes the second-level list id and
 * the item id, picks the feature script matching the list id and forwards the item id to that
 * script's FunctionDispatch. It then checks the item id alone for the background music play and
 * stop items, which call the SDK directly.
 */
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public static class FunctionDispatcher
    {
        public static void HandleItemClick(string secondListNameId, string itemNameId)
        {
            Debug.Log("itemNameId:"+itemNameId);
            // Ids are compared case-sensitively. An unknown list id matches no case and falls
            // through silently to the music check below.
            switch (secondListNameId)
            {
                case "login_function":
                {
                    // Each script is reached through its singleton Instance, so values set earlier
                    // on it, such as window coordinates or a payment amount, persist across
                    // clicks.
                    LoginFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "payment_function":
                {
                    PaymentFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "real_name_system":
                {
                    RealNameSystemFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "ad":
                {
                    AdFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "appreciation_functions":
                {
                    AppreciationFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "screen_recording":
                {
                    ScreenRecordingFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "dou_yin_share":
                {
                    DouYinShareFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "cross_promotion":
                {
                    CrossPromotionFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "feedback_system":
                {
                    FeedbackSystemFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "user_reach":
                {
                    UserReachFuncationScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "game_event_verification":
                {
                    GameEventVerificationFuncstionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "float_ball":
                {
                    FloatBallScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
                case "game_settings":
                {
                    GameSettingsFunctionScript.Instance.FunctionDispatch(itemNameId);
                    break;
                }
            }

            // This switch runs on every click whatever the list id. For example, list
            // "game_settings" with item "Playing_background_music" reaches both
            // GameSettingsFunctionScript and PlayBackgroundMusic.
            switch(itemNameId) 
            {
                case "Playing_background_music":
                    {
                        ToastManager.Instance.ShowToast("play music");
                        // The toast is shown before the SDK call, so it appears whatever the call
                        // then does.
                        LightGameSDK.GetSDK().PlayBackgroundMusic();
                        break;
                        
                    }
                case "Turn_off_background_music":
                    {
                        ToastManager.Instance.ShowToast("stop music");
                        LightGameSDK.GetSDK().StopBackgroundMusic();
                        break;
                        
                    }
 }
     }
    }
}
