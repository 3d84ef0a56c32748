using FairyGUI;

public static class FairyGUIChild
{
    /// <summary>
    /// Detaches the object from its parent, if any; with dispose it is disposed as well.
    /// </summary>
    public static void removeFromParent(this GObject node, bool dispose = false) {
        if (node.parent != null) {
            node.parent.RemoveChild(node, dispose);
        } else if (dispose) {
            node.Dispose();
        }
    }
}
