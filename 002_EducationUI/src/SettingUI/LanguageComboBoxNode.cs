/*
 * Combo box that, each time its dropdown list is rendered, marks the entry whose name matches the
 * value from Common.GetCurrentLanguage as selected; ConstructFromXML also caches the images at
 * children 5 and 6.
 */
namespace SettingUI
{
    public class LanguageComboBoxNode : FairyGUI.GComboBox
    {
        public FairyGUI.GImage iconNode;
        public FairyGUI.GImage arrorIcon;

        public const string URL = "ui://oo5yv8k9cabz6";

        protected override void RenderDropdownList()
        {
            base.RenderDropdownList();

            string currentLanguage = Common.GetCurrentLanguage();
            foreach (FairyGUI.GObject child in _list.GetChildren())
            {
                FairyGUI.GButton item = child.asButton;
                // Matching is by the item object's name, not its title; entries that don't match
                // are left as the base render set them, and with no match none is selected here.
                if (child.name == currentLanguage)
                {
                    item.selected = true;
                }
            }

        }

        public static LanguageComboBoxNode CreateInstance()
        {
            return (LanguageComboBoxNode)FairyGUI.UIPackage.CreateObject("SettingUI", "LanguageComboBoxNode");
        }

        public LanguageComboBoxNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            iconNode = (FairyGUI.GImage)GetChildAt(5);
            arrorIcon = (FairyGUI.GImage)GetChildAt(6);
        }
    }
}
