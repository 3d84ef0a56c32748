/*
 * Receives the SDK's global anti-addiction trigger and maps errno -5001 to -5004 onto matching
 * LGSDKManager handlers. Each of those handlers only records a popup window type. It then logs the
 * result.
 */
using FenvaDex.Union;
using UnityEngine;

//防沉迷全局回调
internal class LGAntiAddiGlobalCallback : ILGAntiAddictionGlobalCallback
{
    public void onTriggerAntiAddiction(LGAntiAddictionGlobalResult result)
    {
        if (result.Errno == -5001)
        {
            Debug.Log("example antiaddictionInfo:今日游戏时间用尽");
            LGSDKManager.Instance.AntiAddictionTimeUsed();
        }
        else if (result.Errno == -5002)
        {
            Debug.Log("example antiaddictionInfo:现在是未成年人限制时间段");
            LGSDKManager.Instance.AntiAddictionInLimitDuration();
        }
        else if (result.Errno == -5003)
        {
            Debug.Log("example antiaddictionInfo:15天内游客不得重复体验");
            LGSDKManager.Instance.AntiAddictionGuestRecreate();
        }
        else if (result.Errno == -5004)
        {
            Debug.Log("example antiaddictionInfo:游客体验时长用尽");
            LGSDKManager.Instance.AntiAddictionGuestExperenceTimeUsed();
        }
        // Runs for every errno, including ones outside -5001 to -5004, which trigger no handler.
        Debug.Log("是否关闭应用：" + result.ExitApp.ToString() + ",errno:" + result.Errno + ",errmsg:" + result.ErrMsg);
    }
}
