namespace LoadingUI
{
    public class LoadingUIBinder
    {
        /// <summary>
        /// Call before creating LoadingUI objects so they come back as these types.
        /// </summary>
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension(LoadingNode.URL, typeof(LoadingNode));
        }
    }
}
