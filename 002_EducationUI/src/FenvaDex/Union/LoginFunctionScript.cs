/*
 * Maps account menu items to SDK calls for login, account switching, guest binding, a visitor
 * check and token clearing. The login, switch and bind success handlers each store the returned
 * OpenID through LiteDataUtil; the payment script reads that value back when it signs orders. A
 * successful login also starts polling the customer-service unread message count at a 180-second
 * interval.
 */
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class LoginFunctionScript : Singeton<LoginFunctionScript>, IFunctionDispatcher
    {
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "login":
                {
                    LightGameSDK.GetSDK().Login(new LoginCallback(this));
                    break;
                }
                case "switch_account":
                {
                    LightGameSDK.GetSDK().SwitchAccount(new SwitchAccountCallback());
                    break;
                }
                case "guest_account_binding":
                {
                    LightGameSDK.GetSDK().BindAccount(new AccountBindCallback());
                    break;
                }
                case "check_if_visitors":
                {
                    // IsVisitor returns its answer directly, and the answer is shown at once
                    // without any callback.
                    bool isVisitor = LightGameSDK.GetSDK().IsVisitor();
                    Debug.Log("isVisitor:" + isVisitor);
                    ToastManager.Instance.ShowToast("isVisitor : " + isVisitor);
                    break;
                }
                case "clear_account_token":
                {
                    ToastManager.Instance.ShowToast("clear token");
                    // The toast comes before ClearToken runs. The OpenID stored through
                    // LiteDataUtil is not changed here.
                    LightGameSDK.GetSDK().ClearToken();
                    break;
                }
            }
        }

        /// <summary>
        /// Handles the login result. Failure shows Errno and ErrMsg. Success logs the user fields,
        /// stores the OpenID and starts unread-message polling.
        /// </summary>
        private class LoginCallback : ILGLoginCallback
        {
            private LoginFunctionScript loginFunctionScript;

            public LoginCallback(LoginFunctionScript loginFunctionScript)
            {
                this.loginFunctionScript = loginFunctionScript;
            }

            public void OnFail(LGSDKBaseResult result)
            {
                string failInfo = "login OnFail:{" + result.Errno + "} | errorMsg:{" + result.ErrMsg + "}";
                Debug.Log(failInfo);
                ToastManager.Instance.ShowToast(failInfo);
            }

            public void OnSuc(LGUser user)
            {
                Debug.Log("login onSuc:" + user.NickName + "," + user.OpenID +
                    "," + user.Avatar + "," + user.LoginType + "," + user.IsLogin +
                   "," + user.isRealNameVerified + "," + user.isAdult);
                // GoPay reads this value back through LiteDataUtil.GetOpenId when it builds and
                // signs an order.
                LiteDataUtil.SetOpenId(user.OpenID);
                string userInfo = "login success OpenID:{" + user.OpenID + "} | isVerified:{" + user.isRealNameVerified + "} | isAdult:{" + user.isAdult + "}";
                ToastManager.Instance.ShowToast(userInfo);
                // Polling starts again after every successful login, each time with a new callback
                // object.
                pollingCustomerSystemRedNumberSample();
            }
        }

        private class SwitchAccountCallback : ILGSwitchAccountCallback
        {
            public void OnFail(LGSDKBaseResult result)
            {
                var switchInfo = "switch OnFail:{" + result.Errno + "} | errMsg:{" + result.ErrMsg + "}";
                Debug.Log(switchInfo);
                ToastManager.Instance.ShowToast(switchInfo);
            }

            public void OnSuc(LGUser user)
            {
                var switchInfo = "switch success OpenID:{" + user.OpenID +
                                 "} | isVerified:{" + user.isRealNameVerified +
                                 "} | isAdult:{" + user.isAdult + "}";
                // Overwrites the stored OpenID with the switched account's, so later payments use
                // the new account.
                LiteDataUtil.SetOpenId(user.OpenID);
                Debug.Log(switchInfo);
                ToastManager.Instance.ShowToast(switchInfo);
            }
        }

        private class AccountBindCallback : ILGAccountBindCallback
        {
            public void OnFail(LGSDKBaseResult result)
            {
                var bindInfo = "Account bind OnFail:{" + result.Errno + "} | errMsg:{" + result.ErrMsg + "}";
                Debug.Log(bindInfo);
                ToastManager.Instance.ShowToast(bindInfo);
            }

            public void OnSuc(LGUser user)
            {
                Debug.Log("Account bind onSuc:" + user.NickName + "," + user.OpenID +
                          "," + user.Avatar + "," + user.LoginType + "," + user.IsLogin);
                // The bound account's OpenID replaces the stored one, as after login.
                LiteDataUtil.SetOpenId(user.OpenID);
                var bindInfo = "bind success OpenID:{" + user.OpenID + "} | isVerified:{" + user.isRealNameVerified +
                               "} | isAdult:{" + user.isAdult + "}";
                ToastManager.Instance.ShowToast(bindInfo);
            }
        }
        
        /// <summary>
        /// Receives each polling result; the unread count and any failure are only logged, never
        /// toasted.
        /// </summary>
        private class FindUnReadMessageCountCallback : IFindUnReadMessageCountCallback {
            public void OnUnreadMessageResult(int unReadMessageCount) {
                Debug.Log(("polling unReadMessageCount success: " + unReadMessageCount));
            }

            public void OnFail(int code, string msg) {
                Debug.Log($"polling unReadMessageCount fail code={code},msg={msg}");
            }
        };
        /// <summary>
        /// Sets the polling interval to 180 seconds and then starts polling. Each of the two calls
        /// fetches the customer system service from the SDK anew.
        /// </summary>
        private static void pollingCustomerSystemRedNumberSample() {
            LightGameSDK.GetSDK().GetCustomerSystemService().SetPollingUnreadMessageIntervalSecond(180);
            LightGameSDK.GetSDK().GetCustomerSystemService().StartPollingUnreadMessageCount(new FindUnReadMessageCountCallback());
        }
    }
}
