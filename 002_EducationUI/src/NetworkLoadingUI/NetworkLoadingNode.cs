namespace NetworkLoadingUI
{
    /// <summary>
    /// The spinner shown over everything while a network request runs.
    /// </summary>
    public class NetworkLoadingNode : FairyGUI.GComponent
    {
        public FairyGUI.GGraph mask;
        public FairyGUI.GImage spinner;
        public FairyGUI.Transition rotate;

        public const string URL = "ui://n3tl0adun0";

        /// <summary>
        /// Shows or hides the spinner; it turns while shown.
        /// </summary>
        public bool show
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value)
                {
                    rotate.Play();
                }
            }
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            mask = (FairyGUI.GGraph)GetChildAt(0);
            spinner = (FairyGUI.GImage)GetChildAt(1);
            rotate = GetTransitionAt(0);
        }
    }
}
