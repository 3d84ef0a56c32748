/*
 * Middle layer of the rate popup: child 0 is a full-screen close button and child 1 the RateNode
 * panel, with controller 0 kept as status; RateMainNode reaches this through adapterNode.
 */
namespace RateUI
{
    public class RateAdapterNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller status;
        public FairyGUI.GButton fullScreenCloseButton;
        public RateNode mainNode;

        public const string URL = "ui://tohc33x4lk683";

        public static RateAdapterNode CreateInstance()
        {
            return (RateAdapterNode)FairyGUI.UIPackage.CreateObject("RateUI", "RateAdapterNode");
        }

        public RateAdapterNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            fullScreenCloseButton = (FairyGUI.GButton)GetChildAt(0);
            mainNode = (RateNode)GetChildAt(1);
        }
    }
}
