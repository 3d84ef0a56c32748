/*
 * Outer component of the energy popup; code reaches the panel through adapterNode.mainNode, and
 * the cast to EnergyAddAdapterNode needs the binder to have run before the package object is
 * created.
 */
namespace EnergyAddUI
{
    public class EnergyAddMainNode : FairyGUI.GComponent
    {
        public EnergyAddAdapterNode adapterNode;

        public const string URL = "ui://4xu4f2julg769";

        public static EnergyAddMainNode CreateInstance()
        {
            return (EnergyAddMainNode)FairyGUI.UIPackage.CreateObject("EnergyAddUI", "EnergyAddMainNode");
        }

        public EnergyAddMainNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (EnergyAddAdapterNode)GetChildAt(0);
        }
    }
}
