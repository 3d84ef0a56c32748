/// <summary>
/// A node that shows a plain colour; pooled under the template "NodeColor".
/// </summary>
public class CCNodeColor : CCNode {
}
