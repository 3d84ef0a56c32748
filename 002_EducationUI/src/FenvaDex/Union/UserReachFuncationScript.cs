/*
 * Fetches mail through the SDK when "email_system" is chosen and hands the returned JSON string,
 * unparsed, to MailUiManager for display. A failure shows a toast with its code and message.
 */
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class UserReachFuncationScript : Singeton<UserReachFuncationScript>, IFunctionDispatcher
    {
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "email_system":
                    OpenMailPage();
                    break;
            }

        }

        private void OpenMailPage()
        {
            LightGameSDK.GetSDK().FetchMail(new MailFetchCallBack());
        }

        private class MailFetchCallBack : ILGMailFetchCallBack
        {
            public void OnSuc(string mailsJson) {
                MailUiManager.Instance.ShowMailUi(mailsJson);
            }
            
            /// <summary>
            /// Failures are toasted only, not logged.
            /// </summary>
            public void OnFail(int code,string msg)
            {
                ToastManager.Instance.ShowToast("MailFetchCallBack OnFail : code = " + code + "--msg  = " + msg);
            }
        }
    }
}
