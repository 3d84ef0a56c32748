using UnityEngine;

/// <summary>
/// Starts the channel's outside services: attribution (AppsFlyer, when it is the statistics
/// platform) and the account SDK (LightGame, through LGSDKManager).
/// </summary>
public class ChannelManager : SingletonData<ChannelManager>
{
    public void InitAppsflyer()
    {
        if (CommonConfig.statType == StatisticalPlatformType.Appsflyer)
        {
            AppsFlyer.setCustomerUserID(SystemInfo.deviceUniqueIdentifier);
        }
    }

    /// <summary>
    /// Starts the account SDK once; later calls (every resume) find it running.
    /// </summary>
    public void InitOrActiviteAccountSDK()
    {
        if (LGSDKManager.Instance == null)
        {
            LGSDKManager.InitManager();
        }
    }
}
