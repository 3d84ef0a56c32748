/*
 * Maps each button URL to its class so UIPackage.CreateObject builds these types; call BindAll
 * before creating any of them, or the CreateInstance casts throw.
 */
namespace ButtonUI
{
    public class ButtonUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(AdsButton.URL, typeof(AdsButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(CloseButton.URL, typeof(CloseButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(okButton.URL, typeof(okButton));
        }
    }
}
