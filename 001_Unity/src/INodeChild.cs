/// <summary>
/// Removes a node from its parent and sets the caller's variable to null through ref, skipping
/// removal when ObjectConvert.isNull reports null.
/// </summary>
public static class INodeChild
{
    public static void removeFromParent<T>(ref T node) where T : class, INode
    {
        if (ObjectConvert.isNull(node))
        {
            node = null;
            return;
        }
        node.removeFromParent();
        node = null;
    }

    public static void removeFromParent(ref INode node)
    {
        removeFromParent<INode>(ref node);
    }
}
