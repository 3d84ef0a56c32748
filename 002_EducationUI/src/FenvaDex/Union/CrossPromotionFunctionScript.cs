/*
 * Shows or removes the SDK floating window for cross promotion. The window goes at coordinates
 * that callers store as text in InputX and InputY before they dispatch
 * "show_cross_promotion_window".
 */
using LightGameSdkHelper;
using UnityEngine;

namespace FenvaDex.Union
{
    public class CrossPromotionFunctionScript : Singeton<CrossPromotionFunctionScript>, IFunctionDispatcher
    {
        // x坐标
        public string InputX { set; get; }

        // y坐标
        public string InputY { set; get; }

        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "show_cross_promotion_window":
                {
                    ShowFloatWindow();
                    break;
                }
                case "close_the_cross_promotion_window":
                {
                    LightGameSDK.GetSDK().DestoryFloatWindow(string.Empty);
                    break;
                }
            }
        }

        //展示悬浮窗
        private void ShowFloatWindow()
        {
            // TryParse leaves 0 when the text is null, empty or not an integer, so a blank InputX
            // puts the window at x = 0 instead of throwing.
            int.TryParse(InputX, out int inputX);
            int.TryParse(InputY, out int inputY);
            Debug.Log("x坐标---" + inputX);
            Debug.Log("y坐标---" + inputY);
            LightGameSDK.GetSDK().ShowFloatWindow(inputX, inputY, string.Empty);
        }
    }
}
