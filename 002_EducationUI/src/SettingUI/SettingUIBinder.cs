namespace SettingUI
{
    public class SettingUIBinder
    {
        /// <summary>
        /// Registers the SettingUI classes before the package builds them; the combo box needs its
        /// class for the RenderDropdownList override to run.
        /// </summary>
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(LanguageComboBoxNode.URL, typeof(LanguageComboBoxNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(LanguageComboBoxNodePopup.URL, typeof(LanguageComboBoxNodePopup));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(LanguageComboBoxNodeItem.URL, typeof(LanguageComboBoxNodeItem));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(MusicComboBoxButton.URL, typeof(MusicComboBoxButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(RestoreButton.URL, typeof(RestoreButton));
        }
    }
}
