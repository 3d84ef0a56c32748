/// <summary>
/// Writers a node offers besides INode: ScaleX sets the x scale and drops a pending x-scale write.
/// </summary>
public interface INodeSetter
{
    float ScaleX { set; }
}
