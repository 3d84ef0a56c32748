/*
 * Singleton holding design-to-screen scaling values and driving a sort-order refresh over a linked
 * chain of nodes. OnInit fixes the units-per-pixel ratio and takes the design size from
 * ScreenParams, so resetView must run after it, because it divides that design size by the given
 * view size.
 */
using UnityEngine;

/// 常用工具类
public class BattleUtils: SingletonData<BattleUtils>
{
    public Vector2 designSize;
    public Rect designRect;
    public Vector2 viewSize;
    public Rect viewRect;
    public Vector2 viewCenter;
    public float unitsPerPixel;
    public float pixelsPerUnit;

    public float scale;

    public bool zOrderDirty;
    public int zOrderBase;
    public Vector2 offset;

    protected override void OnInit()
    {
        this.unitsPerPixel = 0.0032f;
        this.pixelsPerUnit = (1.0f / unitsPerPixel);

        designSize = new Vector2(ScreenParams.Width, ScreenParams.Height);
        designRect = new Rect(0, 0, ScreenParams.Width, ScreenParams.Height);

        this.zOrderBase = 1;
    }

    public void resetView(float w, float h)
    {
        viewSize = new Vector2(w, h);
        viewRect = new Rect(0, 0, w, h);
        viewCenter = new Vector2(w * 0.5f, h * 0.5f);

        // Takes the larger of the two ratios, e.g. a 1500x2668 design on a 750x1334 view gives
        // max(2, 2) = 2, and offset is then (750*2 - 1500)/2 = 0.
        this.scale = Mathf.Max(designSize.x / viewSize.x, designSize.y / viewSize.y);

        this.offset = Vector2.zero;
        this.offset.x = (viewSize.x * scale - designSize.x) / 2;
        this.offset.y = (viewSize.y * scale - designSize.y) / 2;
    }

    public void refreshZorder(bool force = false, CCNode root = null)
    {
        if (root == null) {
            return;
        }

        // Runs only when zOrderDirty was set elsewhere or force is passed; the flag is cleared
        // before the walk.
        if (!this.zOrderDirty && !force)
        {
            return;
        }

        this.zOrderDirty = false;

        int zOrder = this.zOrderBase;
        INode node = root;
        while (node != null)
        {
            // One counter starting at zOrderBase is passed by ref along the next chain, so each
            // node can advance the value the following node receives.
            node.updateSortingList(ref zOrder); // Update Sorting Order
            node = node.next;
        }
    }
}
