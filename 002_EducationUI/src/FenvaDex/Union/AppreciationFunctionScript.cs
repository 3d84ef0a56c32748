/*
 * Opens the SDK's in-app browser at one fixed address when the item id is "webview_browser"; any
 * other id does nothing.
 */
using LightGameSdkHelper;
namespace FenvaDex.Union
{
    public class AppreciationFunctionScript : Singeton<AppreciationFunctionScript>
    {
        public void FunctionDispatch(string itemNameId)
        {
            if (itemNameId == "webview_browser")
            {
                LightGameSDK.GetSDK().StartBrowser("https://community.example/uapp/front/community?from=2");
            }
        }
    }
}
