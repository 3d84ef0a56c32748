/*
 * Outer transition component with a background image at child 0 and the TransitionAdapterNode at
 * child 1, whose ani field carries the transition; both are set once the base build has created
 * the children.
 */
namespace TransitionUI
{
    public class TransitionNode : FairyGUI.GComponent
    {
        public FairyGUI.GImage bg;
        public TransitionAdapterNode adapterNode;

        public const string URL = "ui://bioigd0sqqb02";

        public static TransitionNode CreateInstance()
        {
            return (TransitionNode)FairyGUI.UIPackage.CreateObject("TransitionUI", "TransitionNode");
        }

        public TransitionNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (FairyGUI.GImage)GetChildAt(0);
            adapterNode = (TransitionAdapterNode)GetChildAt(1);
        }
    }
}
