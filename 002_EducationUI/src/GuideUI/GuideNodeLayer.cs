namespace GuideUI
{
    /// <summary>
    /// Who gets the touches while the guide layer is shown.
    /// </summary>
    public enum GuideNodeLayerTouchStatus
    {
        /// <summary>The layer takes every touch.</summary>
        Block,
        /// <summary>Touches pass through to the game below.</summary>
        Through,
    }

    /// <summary>
    /// The full-screen guide layer: a dimming mask and the pointing gesture.
    /// </summary>
    public class GuideNodeLayer : FairyGUI.GComponent
    {
        public FairyGUI.GGraph mask;
        public GuideGesture guideGesture;

        public const string URL = "ui://gu1deu1pgl0";

        public GuideNodeLayerTouchStatus TouchStatus
        {
            get { return touchable ? GuideNodeLayerTouchStatus.Block : GuideNodeLayerTouchStatus.Through; }
            set { touchable = value == GuideNodeLayerTouchStatus.Block; }
        }

        public static GuideNodeLayer CreateInstance()
        {
            return (GuideNodeLayer)FairyGUI.UIPackage.CreateObject("GuideUI", "GuideNodeLayer");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            mask = (FairyGUI.GGraph)GetChildAt(0);
            guideGesture = (GuideGesture)GetChildAt(1);
        }
    }
}
