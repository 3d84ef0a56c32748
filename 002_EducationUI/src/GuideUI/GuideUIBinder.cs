/*
 * Tells FairyGUI to build the guide layer and gesture items as GuideNodeLayer and GuideGesture.
 */
namespace GuideUI
{
    public class GuideUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(GuideNodeLayer.URL, typeof(GuideNodeLayer));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(GuideGesture.URL, typeof(GuideGesture));
        }
    }
}
