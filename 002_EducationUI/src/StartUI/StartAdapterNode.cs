/*
 * Start screen content: a graph background at child 0, a logo image at child 1, and transition 0
 * kept as ani; StartNode holds this as its child 0 and casts it to this type.
 */
namespace StartUI
{
    public class StartAdapterNode : FairyGUI.GComponent
    {
        public FairyGUI.GGraph bg;
        public FairyGUI.GImage logo;
        public FairyGUI.Transition ani;

        public const string URL = "ui://08h83mhios0i1";

        public static StartAdapterNode CreateInstance()
        {
            return (StartAdapterNode)FairyGUI.UIPackage.CreateObject("StartUI", "StartAdapterNode");
        }

        public StartAdapterNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (FairyGUI.GGraph)GetChildAt(0);
            logo = (FairyGUI.GImage)GetChildAt(1);
            ani = GetTransitionAt(0);
        }
    }
}
