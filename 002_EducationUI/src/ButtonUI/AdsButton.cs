/*
 * Typed wrapper for the AdsButton package button: once ButtonUIBinder registers URL, created
 * instances are of this class, and ConstructFromXML caches two controllers, two images and a text
 * field by position after the base build.
 */
namespace ButtonUI
{
    public class AdsButton : FairyGUI.GButton
    {
        public FairyGUI.Controller status;
        public FairyGUI.Controller iconStatus;
        public FairyGUI.GImage iconNode1;
        public FairyGUI.GImage iconNode;
        public FairyGUI.GTextField titleLabel;

        public const string URL = "ui://1urp4ybgfajmtadiwl";

        public static AdsButton CreateInstance()
        {
            return (AdsButton)FairyGUI.UIPackage.CreateObject("ButtonUI", "AdsButton");
        }

        public AdsButton()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            iconStatus = GetControllerAt(1);
            iconNode1 = (FairyGUI.GImage)GetChildAt(0);
            iconNode = (FairyGUI.GImage)GetChildAt(1);
            // Child index 5 is taken as the title; indices follow the layout's child order, so
            // reordering children there breaks these casts.
            titleLabel = (FairyGUI.GTextField)GetChildAt(5);
        }
    }
}
