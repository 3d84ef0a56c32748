/*
 * Registers StartNode and StartAdapterNode so the package creates these types instead of plain
 * components.
 */
namespace StartUI
{
    public class StartUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(StartNode.URL, typeof(StartNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(StartAdapterNode.URL, typeof(StartAdapterNode));
        }
    }
}
