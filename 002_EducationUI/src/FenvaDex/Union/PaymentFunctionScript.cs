/*
 * Handles payment and pay-support checks with an amount string held in Total_amount, which is set
 * before dispatch. GoPay builds an order from a timestamp, the OpenID stored after login and fixed
 * order fields. LightGameSDK.BuildSign turns these into a signed order string, which GoPay then
 * passes to Pay. QueryPaySupport parses the amount and, only when it is positive, asks the SDK
 * whether that amount can be paid.
 */
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class PaymentFunctionScript : Singeton<PaymentFunctionScript>, IFunctionDispatcher
    {
        /// <summary>
        /// Holds the raw text of the amount. GoPay passes it on unparsed, while QueryPaySupport
        /// parses it to a long.
        /// </summary>
        public string Total_amount { get; set; }

        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "payment":
                {
                    GoPay();
                    break;
                }
                case "check_if_payment_is_supported":
                {
                    QueryPaySupport();
                    break;
                }
            }
        }

        //支付
        private void GoPay()
        {
            // One timestamp string supplies both the order number suffix and, once parsed,
            // trade_time, so the two always agree.
            string time = TimeUtil.GetTimeStamp();
            //接入时请调用开发者自己服务器的下单接口
            string order_no = "订单号abc" + time; //订单号不能带中文，只能带数字
            Debug.Log("order_no---" + order_no);
            //请求服务器下单之后将服务器下单生成的order_info,order_no,timestamp三个参数返回给游戏客户端
            //然后手机端调用pay方法
            string subject = "老哥牌羊腿子";
            string open_id = LiteDataUtil.GetOpenId();
            ToastManager.Instance.ShowToast("openID ==" + open_id);
            Log.D("Open Id  = " + open_id);
            Debug.Log("支付金额大小为---" + Total_amount);
            //此处的Total_amount应为用户输入
            string total_amount = Total_amount;
            string notify_url = "https://tt.test";
            string app_name = "product_01";
            string urlPath = "";
            // If the timestamp does not parse as a long, trade_time stays 0 and is still passed to
            // BuildSign.
            long.TryParse(time, out var trade_time);
            Debug.Log("trade_time---" + trade_time);

            int DY_PAY_NOTIFY_INTERVAL_SECONDS = 600;
            string ts_code_text = "";
            string key = "YOUR_PAY_KEY";
            string sign_type = "MD5";
            //cp方用服务端的下单接口下单之后服务端生成的order_info 所有参数规则系数sign 的算法需要cp 侧自行实现
            string orderInfo = LightGameSDK.BuildSign(open_id, order_no, subject, total_amount, notify_url, app_name,
                urlPath, trade_time, DY_PAY_NOTIFY_INTERVAL_SECONDS, ts_code_text, sign_type, key);
            //orderInfo是包含了openid,币种,支付金额,回调地址,道具名称等信息的一个字符串,这个字符串由SDK封装生成
            //cp只需要将这个orderInfo字符串传入SDK的Pay方法即可,对于orderInfo的解析和处理由SDK完成
            //この関数を呼んで、支払います。
            LightGameSDK.GetSDK().Pay(orderInfo, new LGPayCallback());
        }

        //查询支付渠道是否支持
        private void QueryPaySupport()
        {
            Debug.Log("查询支付金额大小为---" + Total_amount);
            //此处的Total_amount应为用户输入
            string temp = Total_amount;
            long total_amount = 0;
            // Null, empty or non-numeric text leaves total_amount at 0, which the check below
            // refuses. For example, "50" goes through, while "0", "-3" and "abc" each get the
            // toast.
            long.TryParse(temp, out total_amount);
            if (total_amount <= 0)
            {
                ToastManager.Instance.ShowToast("订单金额 必须大于0");
                return;
            }

            LightGameSDK.GetSDK().QueryPaySupport(total_amount, new LGPaySupportCallback());
        }

        //查询是否支持支付的回调
        private class LGPaySupportCallback : ILGPaySupportCallback
        {
            /// <summary>
            /// Android path: shows the query's error code and message as received.
            /// </summary>
            public void OnResponse(int error_code, string error_msg)
            {
                //android
                Debug.Log("example query  queryResult:" + error_code + ",errMsg:" + error_msg);
                ToastManager.Instance.ShowToast("code = " + error_code + " error=" + error_msg);
            }

            /// <summary>
            /// iOS path: shows "canPay 1" when IsCanPay is true, otherwise the error code and
            /// message.
            /// </summary>
            public void iOSIsCanPayResult(LightIsCanPayResultInfo info)
            {
                Debug.Log("pzm IsCanPayResult");
                //iOS
                ToastManager.Instance.ShowToast(info.IsCanPay
                    ? "canPay 1"
                    : "Pay-code-" + info.ErrorCode + "-message-" + info.ErrorMessage);
            }
        }

        private class LGPayCallback : ILGPayCallback
        {
            /// <summary>
            /// Android pay result. On iOS the two methods below report instead, each showing
            /// ErrorCode and ErrorMessage.
            /// </summary>
            public void OnPayResult(int code, string msg)
            {
                Debug.Log("example pay  onPayResult:" + code + ",errMsg:" + msg);
                ToastManager.Instance.ShowToast("code = " + code + " error=" + msg);
                //demo回调；支付成功之后
            }

            public void iOSBeforePayFail(LightBeforePayInfo info)
            {
                Debug.Log("pzm BeforePayFail");
                ToastManager.Instance.ShowToast("Pay-code-" + info.ErrorCode + "-message-" + info.ErrorMessage);
            }

            //iOS
            public void iOSPayResult(LightResultInfo info)
            {
                Debug.Log("pzm PayResult");
                ToastManager.Instance.ShowToast("Pay-code-" + info.ErrorCode + "-message-" + info.ErrorMessage);
            }
        }
    }
}
