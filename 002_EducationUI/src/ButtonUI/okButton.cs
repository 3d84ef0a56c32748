/*
 * Same child layout as AdsButton under its own URL: ConstructFromXML stores controllers 0 and 1
 * and children 0, 1 and 5 after the base class has built the button.
 */
namespace ButtonUI
{
    public class okButton : FairyGUI.GButton
    {
        public FairyGUI.Controller status;
        public FairyGUI.Controller iconStatus;
        public FairyGUI.GImage iconNode1;
        public FairyGUI.GImage iconNode;
        public FairyGUI.GTextField titleLabel;

        public const string URL = "ui://1urp4ybgm2ta6";

        public static okButton CreateInstance()
        {
            return (okButton)FairyGUI.UIPackage.CreateObject("ButtonUI", "okButton");
        }

        public okButton()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            iconStatus = GetControllerAt(1);
            iconNode1 = (FairyGUI.GImage)GetChildAt(0);
            iconNode = (FairyGUI.GImage)GetChildAt(1);
            // Children 2 to 4 stay unbound here; a change to child order in the layout needs these
            // indices changed too.
            titleLabel = (FairyGUI.GTextField)GetChildAt(5);
        }
    }
}
