/*
 * Outer start-screen component; its child 0 is cast to StartAdapterNode, so StartUIBinder.BindAll
 * must run before CreateInstance or package creation.
 */
namespace StartUI
{
    public class StartNode : FairyGUI.GComponent
    {
        public StartAdapterNode adapterNode;

        public const string URL = "ui://08h83mhios0i0";

        public static StartNode CreateInstance()
        {
            return (StartNode)FairyGUI.UIPackage.CreateObject("StartUI", "StartNode");
        }

        public StartNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (StartAdapterNode)GetChildAt(0);
        }
    }
}
