/*
 * Outer test component whose only bound part is the TestAdapterNode at child 0; the
 * ConstructFromResource override adds nothing beyond the base call, and fields are set inside
 * ConstructFromXML.
 */
namespace TestUI
{
    public class TestMainNode : FairyGUI.GComponent
    {
        public TestAdapterNode adapterNode;
        public const string URL = "ui://szy81fhdqqb0f";
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public static TestMainNode CreateInstance()
        {
            return (TestMainNode)FairyGUI.UIPackage.CreateObject ("TestUI", "TestMainNode");
        }

        public TestMainNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.adapterNode = (TestAdapterNode)GetChildAt(0);
        }
    }
}
