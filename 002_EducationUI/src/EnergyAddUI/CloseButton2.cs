/*
 * Close button of this package; EnergyAddNode casts its child 7 to this type, which works only
 * after EnergyAddUIBinder has registered URL before creation.
 */
namespace EnergyAddUI
{
    public class CloseButton2 : FairyGUI.GButton
    {
        public FairyGUI.GImage closeIcon;

        public const string URL = "ui://4xu4f2julg766";

        public static CloseButton2 CreateInstance()
        {
            return (CloseButton2)FairyGUI.UIPackage.CreateObject("EnergyAddUI", "CloseButton2");
        }

        public CloseButton2()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            closeIcon = (FairyGUI.GImage)GetChildAt(0);
        }
    }
}
