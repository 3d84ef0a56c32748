/*
 * Content of the debug menu: TestNode drives list as a virtual list of action rows and writes the
 * app version into versionLabel, reaching both through its adapterNode at child 1.
 */
namespace TestUI
{
    public class TestMAdapterNode : FairyGUI.GComponent
    {
        public FairyGUI.GButton closeButton;
        public FairyGUI.GList list;
        public FairyGUI.GTextField versionLabel;

        public const string URL = "ui://szy81fhdojsc0";

        public static TestMAdapterNode CreateInstance()
        {
            return (TestMAdapterNode)FairyGUI.UIPackage.CreateObject("TestUI", "TestMAdapterNode");
        }

        public TestMAdapterNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            closeButton = (FairyGUI.GButton)GetChildAt(0);
            list = (FairyGUI.GList)GetChildAt(1);
            versionLabel = (FairyGUI.GTextField)GetChildAt(2);
        }
    }
}
