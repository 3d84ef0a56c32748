/*
 * Button wrapper that, after the base build, keeps its first child as closeIcon; CreateInstance
 * relies on ButtonUIBinder having registered URL, else its cast throws.
 */
namespace ButtonUI
{
    public class CloseButton : FairyGUI.GButton
    {
        public FairyGUI.GImage closeIcon;

        public const string URL = "ui://1urp4ybglb8ha66";

        public static CloseButton CreateInstance()
        {
            return (CloseButton)FairyGUI.UIPackage.CreateObject("ButtonUI", "CloseButton");
        }

        public CloseButton()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            closeIcon = (FairyGUI.GImage)GetChildAt(0);
        }
    }
}
