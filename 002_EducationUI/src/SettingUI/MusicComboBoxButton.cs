/*
 * Button wrapper that caches two background images, an icon, a title field and a group from
 * children 0 to 3 and 5 after the base build; child 4 is not bound.
 */
namespace SettingUI
{
    public class MusicComboBoxButton : FairyGUI.GButton
    {
        public FairyGUI.GImage bg;
        public FairyGUI.GImage bg1;
        public FairyGUI.GImage getIcon;
        public FairyGUI.GTextField titleLabel;
        public FairyGUI.GGroup titleGroup;

        public const string URL = "ui://oo5yv8k9cabz9";

        public static MusicComboBoxButton CreateInstance()
        {
            return (MusicComboBoxButton)FairyGUI.UIPackage.CreateObject("SettingUI", "MusicComboBoxButton");
        }

        public MusicComboBoxButton()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (FairyGUI.GImage)GetChildAt(0);
            bg1 = (FairyGUI.GImage)GetChildAt(1);
            getIcon = (FairyGUI.GImage)GetChildAt(2);
            titleLabel = (FairyGUI.GTextField)GetChildAt(3);
            // A GGroup counts as a child in the component's list, which is why it has its own
            // index here.
            titleGroup = (FairyGUI.GGroup)GetChildAt(5);
        }
    }
}
