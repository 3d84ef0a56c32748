/*
 * List row button for TestNode, which sets its title per row and handles its clicks, while this
 * class only caches child 0 as bg.
 */
namespace TestUI
{
    public class TestCellNode : FairyGUI.GButton
    {
        public FairyGUI.GImage bg;

        public const string URL = "ui://szy81fhdojsc1";

        public static TestCellNode CreateInstance()
        {
            return (TestCellNode)FairyGUI.UIPackage.CreateObject("TestUI", "TestCellNode");
        }

        public TestCellNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (FairyGUI.GImage)GetChildAt(0);
        }
    }
}
