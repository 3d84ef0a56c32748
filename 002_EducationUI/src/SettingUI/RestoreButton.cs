/*
 * Button wrapper whose only cached part is its first child image as bg; CreateInstance works only
 * once URL has been registered as this class's extension.
 */
namespace SettingUI
{
    public class RestoreButton : FairyGUI.GButton
    {
        public FairyGUI.GImage bg;

        public const string URL = "ui://oo5yv8k9cabzb";

        public static RestoreButton CreateInstance()
        {
            return (RestoreButton)FairyGUI.UIPackage.CreateObject("SettingUI", "RestoreButton");
        }

        public RestoreButton()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (FairyGUI.GImage)GetChildAt(0);
        }
    }
}
