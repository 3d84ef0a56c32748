namespace GuideUI
{
    /// <summary>
    /// The guide's pointer: a highlight effect and a hand gesture, each shown on its own.
    /// </summary>
    public class GuideGesture : FairyGUI.GComponent
    {
        public FairyGUI.GImage effect;
        public FairyGUI.GImage gesture;

        public const string URL = "ui://gu1deu1pgg1";

        public bool HadEffect
        {
            get { return effect.visible; }
            set { effect.visible = value; }
        }

        public bool HadGestures
        {
            get { return gesture.visible; }
            set { gesture.visible = value; }
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            effect = (FairyGUI.GImage)GetChildAt(0);
            gesture = (FairyGUI.GImage)GetChildAt(1);
        }
    }
}
