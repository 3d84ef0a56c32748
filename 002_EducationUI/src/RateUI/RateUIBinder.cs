/*
 * Registers the four RateUI classes, including RateUIOrangeButton, which RateNode casts its child
 * 4 to; call BindAll before any RateUI object is created.
 */
namespace RateUI
{
    public class RateUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(RateUIOrangeButton.URL, typeof(RateUIOrangeButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(RateAdapterNode.URL, typeof(RateAdapterNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(RateNode.URL, typeof(RateNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(RateMainNode.URL, typeof(RateMainNode));
        }
    }
}
