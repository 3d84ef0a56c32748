/*
 * Component whose only bound member is transition 0, kept as ani after the base build;
 * TransitionNode holds it as child 1 and needs this class registered first.
 */
namespace TransitionUI
{
    public class TransitionAdapterNode : FairyGUI.GComponent
    {
        public FairyGUI.Transition ani;

        public const string URL = "ui://bioigd0snyer0";

        public static TransitionAdapterNode CreateInstance()
        {
            return (TransitionAdapterNode)FairyGUI.UIPackage.CreateObject("TransitionUI", "TransitionAdapterNode");
        }

        public TransitionAdapterNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            ani = GetTransitionAt(0);
        }
    }
}
