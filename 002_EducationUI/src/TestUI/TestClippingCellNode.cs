/*
 * Component made of two graphs, bound as background at child 0 and graph at child 1 after the base
 * build; CreateInstance needs URL registered before use.
 */
namespace TestUI
{
    public class TestClippingCellNode : FairyGUI.GComponent
    {
        public FairyGUI.GGraph background;
        public FairyGUI.GGraph graph;

        public const string URL = "ui://szy81fhdwjnxe";

        public static TestClippingCellNode CreateInstance()
        {
            return (TestClippingCellNode)FairyGUI.UIPackage.CreateObject("TestUI", "TestClippingCellNode");
        }

        public TestClippingCellNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            background = (FairyGUI.GGraph)GetChildAt(0);
            graph = (FairyGUI.GGraph)GetChildAt(1);
        }
    }
}
