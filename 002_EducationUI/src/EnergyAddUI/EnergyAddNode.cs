/*
 * Energy popup panel that caches its background, three labels, ads button, close button and time
 * label by child index once the base build is done.
 */
namespace EnergyAddUI
{
    public class EnergyAddNode : FairyGUI.GComponent
    {
        public FairyGUI.GImage bg;
        public FairyGUI.GTextField titleLabel;
        public FairyGUI.GTextField countLabel;
        public FairyGUI.GTextField descLabel;
        public FairyGUI.GButton adsBtn;
        public CloseButton2 closeButton;
        public FairyGUI.GTextField timeLabel;

        public const string URL = "ui://4xu4f2julg760";

        public static EnergyAddNode CreateInstance()
        {
            return (EnergyAddNode)FairyGUI.UIPackage.CreateObject("EnergyAddUI", "EnergyAddNode");
        }

        public EnergyAddNode()
        {
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (FairyGUI.GImage)GetChildAt(0);
            titleLabel = (FairyGUI.GTextField)GetChildAt(2);
            countLabel = (FairyGUI.GTextField)GetChildAt(3);
            descLabel = (FairyGUI.GTextField)GetChildAt(4);
            // Children 1 and 6 are not bound; index 7 must hold an item registered as CloseButton2
            // or the cast throws.
            adsBtn = (FairyGUI.GButton)GetChildAt(5);
            closeButton = (CloseButton2)GetChildAt(7);
            timeLabel = (FairyGUI.GTextField)GetChildAt(8);
        }
    }
}
