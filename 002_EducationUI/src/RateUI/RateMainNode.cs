/*
 * Outer rate popup component whose only bound child is the RateAdapterNode at index 0; its cast
 * needs RateUIBinder to have run before the object is created.
 */
namespace RateUI
{
    public class RateMainNode : FairyGUI.GComponent
    {
        public RateAdapterNode adapterNode;

        public const string URL = "ui://tohc33x4qqb0c";

        public static RateMainNode CreateInstance()
        {
            return (RateMainNode)FairyGUI.UIPackage.CreateObject("RateUI", "RateMainNode");
        }

        public RateMainNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (RateAdapterNode)GetChildAt(0);
        }
    }
}
