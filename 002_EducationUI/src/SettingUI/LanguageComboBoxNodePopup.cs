/*
 * Popup component whose list sits at child 1; child 0 is not bound, and the cast to GList throws
 * if the layout moves another kind of object to that index.
 */
using UnityEngine;
using FairyGUI;

namespace SettingUI
{
    public class LanguageComboBoxNodePopup : FairyGUI.GComponent
    {
        public FairyGUI.GList list;

        public const string URL = "ui://oo5yv8k9cabz5";

        public static LanguageComboBoxNodePopup CreateInstance()
        {
            return (LanguageComboBoxNodePopup)FairyGUI.UIPackage.CreateObject("SettingUI", "LanguageComboBoxNodePopup");
        }

        public LanguageComboBoxNodePopup()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            list = (FairyGUI.GList)GetChildAt(1);
        }
    }
}
