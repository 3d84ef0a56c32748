/// <summary>
/// A node that shows a sprite; pooled under the template "Sprite".
/// </summary>
public class CCSprite : CCNode {
}
