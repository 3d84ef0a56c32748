/*
 * Makes FairyGUI build the spinner item as a NetworkLoadingNode.
 */
namespace NetworkLoadingUI
{
    public class NetworkLoadingUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(NetworkLoadingNode.URL, typeof(NetworkLoadingNode));
        }
    }
}
