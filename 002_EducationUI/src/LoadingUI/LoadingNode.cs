/*
 * Wraps the LoadingUI package's LoadingNode component. CreateInstance builds it from the package,
 * and the cast there only holds once LoadingUIBinder.BindAll has run.
 */
namespace LoadingUI
{
    /// <summary>
    /// The loading screen: a background, the logo and a tip line.
    /// </summary>
    public class LoadingNode : FairyGUI.GComponent
    {
        public FairyGUI.GGraph bg;
        public FairyGUI.GImage logo;
        public FairyGUI.GTextField tipLabel;

        public const string URL = "ui://l0adu1pkld0n0";

        public static LoadingNode CreateInstance()
        {
            return (LoadingNode)FairyGUI.UIPackage.CreateObject("LoadingUI", "LoadingNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Children are bound by position, so their order and types in the package must match
            // these casts.
            bg = (FairyGUI.GGraph)GetChildAt(0);
            logo = (FairyGUI.GImage)GetChildAt(1);
            tipLabel = (FairyGUI.GTextField)GetChildAt(2);
        }
    }
}
