/*
 * Orange button used as RateNode.rateBtn; after the base button is built its first child is cached
 * as bg, and CreateInstance needs the URL registered by RateUIBinder.
 */
namespace RateUI
{
    public class RateUIOrangeButton : FairyGUI.GButton
    {
        public FairyGUI.GImage bg;

        public const string URL = "ui://tohc33x4g3sya";

        public static RateUIOrangeButton CreateInstance()
        {
            return (RateUIOrangeButton)FairyGUI.UIPackage.CreateObject("RateUI", "RateUIOrangeButton");
        }

        public RateUIOrangeButton()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (FairyGUI.GImage)GetChildAt(0);
        }
    }
}
