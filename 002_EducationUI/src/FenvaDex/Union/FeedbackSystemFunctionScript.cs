/*
 * Routes two feedback items to the SDK. "user_feedback" opens the feedback page with no callback.
 * "customer_system" opens customer service through the customer system service and reports the
 * result to a nested callback.
 */
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class FeedbackSystemFunctionScript : Singeton<FeedbackSystemFunctionScript>, IFunctionDispatcher
    {
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "user_feedback":
                {
                     OpenUserFeedback();
                     break;
                }
                case "customer_system":
                {
                    OpenCustomerSystem();
                    break;
                }
            }
        }
        private void OpenUserFeedback()
        {
            LightGameSDK.GetSDK().OpenUserFeedback();
        }

        private void OpenCustomerSystem()
        {
            // The service object is fetched from the SDK on each call instead of being kept in a
            // field.
            LightGameSDK.GetSDK().GetCustomerSystemService().OpenCustomerSystem(new OpenCustomerSystemCallBack());
        }

        /// <summary>
        /// Success is only logged; a failure is both logged and toasted with its code and message.
        /// </summary>
        private class OpenCustomerSystemCallBack : IOpenCustomerSystemCallback
        {
            public void OnSuc()
            {
                Debug.Log("openCustomerSystem success");
            }

            public void OnFail(int code, string msg)
            {
                string failInfo = "open onFail: code=" + code + ",msg=" + msg;
                Debug.Log(failInfo);
                ToastManager.Instance.ShowToast(failInfo);
            }
        }
    }
}
