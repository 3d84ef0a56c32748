/*
 * Registers ResourceBar and LocusAnimationNode as the classes FairyGUI builds for their package
 * item URLs.
 */
namespace CommonUI
{
    public class CommonUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(ResourceBar.URL, typeof(ResourceBar));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(LocusAnimationNode.URL, typeof(LocusAnimationNode));
        }
    }
}
