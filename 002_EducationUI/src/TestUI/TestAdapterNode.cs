/*
 * Test screen content with a back button at child 0 and a TestListClippingNode at child 1; the
 * second cast needs TestUIBinder to have registered that class first.
 */
namespace TestUI
{
    public class TestAdapterNode : FairyGUI.GComponent
    {
        public FairyGUI.GButton backButton;
        public TestListClippingNode clippingNode;

        public const string URL = "ui://szy81fhdsq6i2";

        public static TestAdapterNode CreateInstance()
        {
            return (TestAdapterNode)FairyGUI.UIPackage.CreateObject("TestUI", "TestAdapterNode");
        }

        public TestAdapterNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            backButton = (FairyGUI.GButton)GetChildAt(0);
            clippingNode = (TestListClippingNode)GetChildAt(1);
        }
    }
}
