/*
 * Drives the SDK floating ball. It creates the ball once, turns the ad-volume mode on when a
 * reward ad page is entered, and turns it off when that page is left.
 */
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class FloatBallScript : Singeton<FloatBallScript>, IFunctionDispatcher
    {
        /// <summary>
        /// Guards CreateBall so repeated "float_ball_create" clicks make at most one ball; nothing
        /// here resets the flag.
        /// </summary>
        private bool hasCreated = false;
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "float_ball_create":
                    {
                        if (!hasCreated) {
                            LGFloatBallUtils.CreateBall();
                            hasCreated = true;
                        }
                        break;
                    }
                case "float_ball_enter_reward_ad_page":
                    LGFloatBallUtils.TryShowAdVolumeInRewardVideoScene(new LGAdVolumeRewardCallBack());
                    break;
                case "float_ball_exit_reward_ad_page":
                    LGFloatBallUtils.ExitAdVolumeMode();
                    break;
            }
        }

        /// <summary>
        /// OnReward only logs and toasts a notice; no reward is granted in this class.
        /// </summary>
        private class LGAdVolumeRewardCallBack : ILGAdVolumeRewardCallBack {
            public void OnReward() {
                string tip = "悬浮球激励视频免广告卷使用成功，通知cp发放奖励";
                Debug.Log(tip);
                ToastManager.Instance.ShowToast(tip);
            }
        }
    }
}
