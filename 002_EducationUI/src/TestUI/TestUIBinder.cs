/*
 * Registers all seven TestUI classes so CreateObject builds them and the nested casts in TestNode,
 * TestMainNode and the adapter nodes succeed; order among these calls does not matter, but BindAll
 * must run before any TestUI object is created.
 */
namespace TestUI
{
    public class TestUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TestMAdapterNode.URL, typeof(TestMAdapterNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TestCellNode.URL, typeof(TestCellNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TestMainNode.URL, typeof(TestMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TestNode.URL, typeof(TestNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TestAdapterNode.URL, typeof(TestAdapterNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TestListClippingNode.URL, typeof(TestListClippingNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TestClippingCellNode.URL, typeof(TestClippingCellNode));
        }
    }
}
