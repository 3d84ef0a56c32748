/*
 * Middle layer of the energy popup: EnergyAddMainNode holds this as child 0, and this holds the
 * EnergyAddNode content as its own child 0, reached through mainNode.
 */
namespace EnergyAddUI
{
    public class EnergyAddAdapterNode : FairyGUI.GComponent
    {
        public EnergyAddNode mainNode;

        public const string URL = "ui://4xu4f2julg768";

        public static EnergyAddAdapterNode CreateInstance()
        {
            return (EnergyAddAdapterNode)FairyGUI.UIPackage.CreateObject("EnergyAddUI", "EnergyAddAdapterNode");
        }

        public EnergyAddAdapterNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            mainNode = (EnergyAddNode)GetChildAt(0);
        }
    }
}
