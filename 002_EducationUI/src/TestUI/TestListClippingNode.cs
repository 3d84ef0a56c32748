/*
 * Holds a background graph, a list and a mask graph at children 0 to 2; TestAdapterNode reaches it
 * as clippingNode, and each field is set only after the base build has created the children.
 */
namespace TestUI
{
    public class TestListClippingNode : FairyGUI.GComponent
    {
        public FairyGUI.GGraph background;
        public FairyGUI.GList list;
        public FairyGUI.GGraph maskGraph;

        public const string URL = "ui://szy81fhdwjnxd";

        public static TestListClippingNode CreateInstance()
        {
            return (TestListClippingNode)FairyGUI.UIPackage.CreateObject("TestUI", "TestListClippingNode");
        }

        public TestListClippingNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            background = (FairyGUI.GGraph)GetChildAt(0);
            list = (FairyGUI.GList)GetChildAt(1);
            maskGraph = (FairyGUI.GGraph)GetChildAt(2);
        }
    }
}
