/*
 * Offers two real-name items. One starts the SDK verification flow, and the other queries the
 * device's verification state. Each request gets its own callback, which logs and toasts either
 * the failure's Errno and ErrMsg or the returned flags.
 */
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class RealNameSystemFunctionScript : Singeton<RealNameSystemFunctionScript>, IFunctionDispatcher
    {
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "real_name_authentication":
                {
                    // The outcome of this call arrives only through RealNameVerifiedCallback.
                    LightGameSDK.GetSDK().RealNameVerified(new RealNameVerifiedCallback());
                    break;
                }
                case "check_if_the_real_name_authentication":
                {
                    LightGameSDK.GetSDK().GetDeviceRealNameVerifiedInfo(new DeviceRealNameVerifiedInfoCallback());
                    break;
                }
            }
        }

        /// <summary>
        /// On success this callback carries a single isAdult flag.
        /// </summary>
        private class RealNameVerifiedCallback :
            ILGRealNameVerifiedCallback
        {
            public void OnFail(LGSDKBaseResult result)
            {
                string failInfo = "RealNameVerified OnFail:" + result.Errno + ",errMsg:" + result.ErrMsg;
                Debug.Log(failInfo);
                ToastManager.Instance.ShowToast(failInfo);
            }

            public void OnSuc(bool isAdult)
            {
                string successInfo = "RealNameVerified onSuc isAdult:" + isAdult;
                Debug.Log(successInfo);
                ToastManager.Instance.ShowToast(successInfo);
            }
        }

        /// <summary>
        /// On success this callback carries both isRealNameVerified and isAdult, which are shown
        /// together in one toast.
        /// </summary>
        private class DeviceRealNameVerifiedInfoCallback :
            ILGDeviceRealNameVerifiedInfoCallback
        {
            public void OnFail(LGSDKBaseResult result)
            {
                string failInfo = "get device Verified info OnFail:" + result.Errno + ",errMsg:" + result.ErrMsg;
                Debug.Log(failInfo);
                ToastManager.Instance.ShowToast(failInfo);
            }

            public void OnSuc(bool isRealNameVerified, bool isAdult)
            {
                string successInfo = "get device Verified onSuc isRealNameVerified:" + isRealNameVerified + "---isAdult:" + isAdult;
                Debug.Log(successInfo);
                ToastManager.Instance.ShowToast(successInfo);
            }
        }
    }
}
