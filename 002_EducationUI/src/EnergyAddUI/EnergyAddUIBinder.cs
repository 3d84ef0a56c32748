/*
 * Registers the four EnergyAddUI classes; all must be bound before the package creates
 * EnergyAddMainNode, since its nested children are cast to EnergyAddAdapterNode, EnergyAddNode and
 * CloseButton2.
 */
namespace EnergyAddUI
{
    public class EnergyAddUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(EnergyAddNode.URL, typeof(EnergyAddNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(CloseButton2.URL, typeof(CloseButton2));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(EnergyAddAdapterNode.URL, typeof(EnergyAddAdapterNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(EnergyAddMainNode.URL, typeof(EnergyAddMainNode));
        }
    }
}
