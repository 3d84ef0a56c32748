/*
 * Registers both TransitionUI classes so CreateObject returns them rather than plain components.
 */
namespace TransitionUI
{
    public class TransitionUIBinder
    {
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TransitionAdapterNode.URL, typeof(TransitionAdapterNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(TransitionNode.URL, typeof(TransitionNode));
        }
    }
}
