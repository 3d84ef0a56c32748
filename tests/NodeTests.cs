/*
 * Exercises the node library the game builds its scenes from. It covers children kept sorted by
 * z-order and threaded into one linked draw list, cascaded colour, opacity and visibility,
 * per-frame updates, tweened actions, pooled removal, label and grid meshes, and a few small
 * helpers and config values. Chain walks the next links from a node and joins the titles, with a
 * dash for a null title; the tests assert draw order through it. Nodes come from the library's
 * factory methods, and tweens and late updates advance only while Frames steps the engine.
 */
using System.IO;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>The scene-node library of 001_Unity: tree, draw order, cascades, frames and tweens.</summary>
public class NodeTests : GameTest
{
    /// <summary>
    /// Every label here uses the same font and size, so only its title tells the labels apart.
    /// </summary>
    static CCLabelTTF Label(string title) => CCLabelTTF.label(title, "Arial", 10);

    internal static string Chain(INode from)
    {
        var titles = new System.Collections.Generic.List<string>();
        // Follows next links to the end, so the result lists the node and everything threaded
        // after it, in draw order.
        for (INode n = from; n != null; n = n.next) titles.Add(n.title ?? "-");
        return string.Join(",", titles);
    }

    [Fact]
    public void ChildrenAreKeptByZOrderAndThreadedIntoTheDrawList()
    {
        CCNode root = CCNode.node<CCNode>("Root");
        CCLabelTTF a = Label("a"), b = Label("b"), c = Label("c"), a1 = Label("a1");
        // The children are added out of order. b and c share z-order 2 and keep the order they
        // were added in, so the children read a, b, c.
        root.addChild(b, 2, "b");
        root.addChild(a, 1, "a");
        root.addChild(c, 2, "c");
        a.addChild(a1, 0, "a1");

        Assert.Equal(new INode[] { a, b, c }, root.childrenArray);
        // The root's own title is null and shows as a dash. a1 follows its parent a directly,
        // before b.
        Assert.Equal("-,a,a1,b,c", Chain(root));
        Assert.Same(a1, root.getChild("a1", true));
        // Without the second argument the search covers direct children only.
        Assert.Null(root.getChild("a1"));
        // childrenCount covers the whole subtree, here a, a1, b and c.
        Assert.Equal(4, root.childrenCount);
        Assert.Same(root.tf, a.tf.parent);

        // Sorting orders are handed out along the draw list starting at 1. So a1 takes 2, which
        // pushes b and c to 3 and 4, and the dirty flag is cleared.
        SingletonData<BattleUtils>.Instance.refreshZorder(false, root);
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { a, a1, b, c }.Select(n => n.render.sortingOrder));
        Assert.False(SingletonData<BattleUtils>.Instance.zOrderDirty);

        // Removing a takes a1 out with it. Both lose their parent, the draw list closes over the
        // gap, and the z-order is marked dirty.
        a.removeFromParent();
        Assert.Equal("-,b,c", Chain(root));
        Assert.Null(a.parent);
        Assert.Null(a1.parent);
        Assert.True(SingletonData<BattleUtils>.Instance.zOrderDirty);
    }

    [Fact]
    public void ColourOpacityAndVisibilityCascadeToChildren()
    {
        CCNode parent = CCNode.node<CCNode>("Parent");
        CCLabelTTF child = Label("child");
        parent.cascadeColorEnabled = parent.cascadeOpacityEnabled = true;
        child.cascadeColorEnabled = child.cascadeOpacityEnabled = true;
        parent.addChild(child);

        // Worked example: the child's alpha 0.8 times the cascaded 0.5 gives 0.4, and the colour
        // passes through unchanged. So the display colour is (0.5, 1, 0.5, 0.4), and the material
        // alpha follows it.
        parent.color = new Color(0.5f, 1f, 0.5f);
        parent.alpha = 0.5f;
        child.alpha = 0.8f;
        Assert.Equal(new Color(0.5f, 1f, 0.5f, 0.4f), child.displayColor);
        Assert.Equal(0.4f, child.render.material.color.a, 3);

        // The own alpha is what a new value is compared with; a colour keeps the cascaded alpha;
        // labels of one font each fade their own copy of its material.
        CCLabelTTF grandchild = Label("grandchild");
        grandchild.cascadeOpacityEnabled = true;
        child.addChild(grandchild);
        // The child's own alpha stays 0.4 while it displays 0.4 × 0.5 = 0.2. Red times the
        // parent's (0.5, 1, 0.5) gives (0.5, 0, 0). The grandchild displays 0.5 × 0.2 = 0.1.
        child.alpha = 0.4f;
        child.color = Color.red;
        grandchild.alpha = 0.5f;
        Assert.Equal(0.4f, child.alpha);
        Assert.Equal(new Color(0.5f, 0f, 0f, 0.2f), child.displayColor);
        Assert.Equal(0.1f, grandchild.displayColor.a, 3);
        Assert.Equal(0.2f, child.render.material.color.a, 3);

        // Hiding the parent disables the child's renderer, and showing the parent again turns it
        // back on.
        parent.visible = false;
        Assert.False(child.render.enabled);
        parent.visible = true;
        Assert.True(child.render.enabled);
    }

    [Fact]
    public void AZOrderChangeMovesTheNodeAmongItsSiblings()
    {
        CCNode root = CCNode.node<CCNode>("Root");
        // A skeleton animation is a node as well, so it takes children and a z-order just as a
        // label does.
        SkeletonAnimation a = "human".getSkeletonAnimation(1f);
        CCLabelTTF a1 = Label("a1"), a2 = Label("a2"), b = Label("b"), c = Label("c"), d = Label("d");
        root.addChild(b, 2, "b");
        root.addChild(a, 1, "a");
        root.addChild(c, 3, "c");
        a.addChild(a1, 1, "a1");
        a.addChild(a2, 2, "a2");

        // Raising a to z-order 9 moves it and its subtree after c, and a1 at 3 moves behind a2 at
        // 2. d, added at 5, lands between c and a.
        a.zOrder = 9;
        a1.zOrder = 3;
        root.addChild(d, 5, "d");
        Assert.Equal(new INode[] { b, c, d, a }, root.childrenArray);
        Assert.Equal(new INode[] { a2, a1 }, a.childrenArray);
        Assert.Equal("-,b,c,d,a,a2,a1", Chain(root));
    }

    /// <summary>
    /// Logs u for each update and l for each late update, which shows which phases ran.
    /// </summary>
    class PhaseNode : CCNode
    {
        public string log = "";
        public override void update(float dt) => log += "u";
        public override void lateUpdate(float dt) => log += "l";
    }

    [Fact]
    public void UpdatesRunAlongTheDrawListAndLateUpdateFromTheEngine()
    {
        CCNode root = CCNode.node<CCNode>("Root");
        var first = CCNode.node<PhaseNode>("First");
        var second = CCNode.node<PhaseNode>("Second");
        root.addChild(second, 2);
        root.addChild(first, 1);
        // Update is driven by hand once along the draw list, while the two frames call only
        // lateUpdate. Each log therefore reads one u and then two l.
        for (INode n = root; n != null; n = n.next) n.iterateUpdate(0.1f);
        Frames(2);
        Assert.Equal("ull", first.log);
        Assert.Equal("ull", second.log);
        // first was added second but has the lower z-order, so it comes before second in the draw
        // list.
        Assert.Same(second, first.next);
    }

    [Fact]
    public void TweenActionsAdvanceWithFrameTimeAndStopByTag()
    {
        CCNode node = CCNode.node<CCNode>("Node");
        // The three tweens run together. The fade carries the ID fade so it can be found and
        // stopped by tag.
        node.moveTo(new Vector2(10, 20), 0.5f);
        node.scaleTo(2, 0.5f);
        node.fadeOut(0.25f).SetId("fade");
        Frames(10);
        // After ten frames the 0.5 s move is only part way, so x lies strictly between its start
        // and its end.
        Assert.InRange(node.x, 0.1f, 9.9f);
        Assert.NotNull(node.getActionByTag("fade"));
        node.stopActionByTag("fade");
        // Stopping the fade by tag leaves alpha at 0, the fade's end value, and the action can no
        // longer be found.
        Assert.Equal(0f, node.alpha);
        Assert.Null(node.getActionByTag("fade"));
        // Thirty more frames finish the move and the scale. Scaling to 2 leaves the z scale at 1.
        Frames(30);
        Assert.Equal(new Vector2(10, 20), node.xy);
        Assert.Equal(new Vector3(2, 2, 1), node.tf.localScale);

        node.runMuleShakeAction();
        Frames(5);
        Assert.NotEqual(0f, node.y);
        // The shake is registered under the ShakeAnimate tag. After stopAllActions, y stays where
        // it was.
        Assert.NotNull(node.getActionByTag(CommonDefine.ShakeAnimate));
        node.stopAllActions();
        float y = node.y;
        Frames(5);
        Assert.Equal(y, node.y);
    }

    [Fact]
    public void RemoveActionsReturnTheNodeToThePool()
    {
        // The pool manager must exist before a bin is registered. The bin preallocates one node
        // from the prefab.
        new GameObject("TrashMan").AddComponent<TrashMan>();
        TrashMan.manageRecycleBin(new TrashManRecycleBin { prefab = GameObjectCreate.create<CCNode>("Node").gameObject, instancesToPreallocate = 1 });
        CCNode parent = CCNode.node<CCNode>("Parent");
        CCNode node = CCNode.node();
        parent.addChild(node, 0, "n");
        // Removal waits out the 0.5 s delay. After 20 frames the node is still active, and after
        // 40 it has been detached, deactivated and pooled.
        node.runRemoveAction(0.5f);
        Frames(20);
        Assert.True(node.gameObject.activeSelf);
        Frames(20);
        Assert.Null(parent.getChild("n"));
        Assert.False(node.gameObject.activeSelf);
        // The next call to CCNode.node() hands back this same instance from the pool.
        Assert.Same(node, CCNode.node());
    }

    [Fact]
    public void LabelAndSpriteGridKeepTheirTextAndVertices()
    {
        CCLabelTTF label = CCLabelTTF.label("Hello", "Arial", 12);
        label.color = Color.red;
        TextMesh mesh = label.GetComponent<TextMesh>();
        Assert.Equal("Hello", mesh.text);
        // The requested size 12 shows on the text mesh as font size 60, five times larger.
        Assert.Equal(60, mesh.fontSize);
        Assert.Equal("Arial", mesh.font.name);
        Assert.Equal(Color.red, mesh.color);
        Assert.Equal(TextAnchor.MiddleCenter, mesh.anchor);

        CCSpriteGridNode grid = CCSpriteGridNode.gridNode();
        grid.size = new Vector2(30, 20);
        // A 3 by 2 grid over 30 by 20 gives cells of 10 by 10. Each cell has four vertices and six
        // triangle indices, so the mesh has 24 vertices and 36 indices.
        grid.setGridWidthAndHeight(3, 2);
        grid.setColor(4, Color.green);
        Frames(1);
        Mesh drawn = grid.GetComponent<MeshFilter>().mesh;
        Assert.Equal(6u, grid.gridCount);
        Assert.Equal(24, drawn.vertices.Length);
        Assert.Equal(36, drawn.triangles.Length);
        // Cell 4 is column 1 of row 1: it spans x 10..20 and y 10..20.
        Assert.True(drawn.vertices[16] == new Vector3(10, 10, 0));
        // With four vertices per cell, cell 4 starts at vertex 16, and vertex 18 is its far
        // corner. Cells that were never coloured stay clear.
        Assert.True(drawn.vertices[18] == new Vector3(20, 20, 0));
        Assert.Equal((Color32)Color.green, drawn.colors32[16]);
        Assert.Equal((Color32)Color.clear, drawn.colors32[0]);

        // A frame sizes the grid: 60x40 pixels at scale 2 make 30x20, so cell 4 spans the same square.
        byte[] png = new byte[24];
        png[19] = 60;
        png[23] = 40;
        Directory.CreateDirectory(Path.Combine(DataPath, "Sprites"));
        File.WriteAllBytes(Path.Combine(DataPath, "Sprites", "grid.png"), png);
        // Resources are read from the test's data folder for this block, and the finally sets the
        // root back once the block is done.
        Resources.root = DataPath;
        try
        {
            SingletonData<BattleUtils>.Instance.scale = 2;
            CCSpriteGridNode framed = CCSpriteGridNode.gridNode("grid");
            framed.setGridWidthAndHeight(3, 2);
            framed.setColor(4, Color.green);
            Frames(1);
            Assert.True(framed.GetComponent<MeshFilter>().mesh.vertices[18] == new Vector3(20, 20, 0));
        }
        finally
        {
            Resources.root = null;
        }
    }

    [Fact]
    public void BoolObjectCountsVotesAndDelayObjectFiresPeriodically()
    {
        // The result reads true only once as many true votes as false ones have been cast: two
        // false votes need two true ones.
        var flag = new BoolObject();
        flag.result = false;
        flag.result = false;
        flag.result = true;
        Assert.False(flag.result);
        flag.result = true;
        Assert.True(flag.result);

        int fired = 0;
        var delay = new DelayObject { delay = 1f };
        delay.onUpdateCall = () => fired++;
        // Six steps of 0.4 s add up to 2.4 s, which crosses the 1 s delay twice, so it fires
        // twice. While paused, even a 5 s step fires nothing.
        for (int i = 0; i < 6; i++) delay.update(0.4f);
        Assert.Equal(2, fired);
        delay.paused = true;
        delay.update(5f);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void UnitLayersCollideOnlyWithTheirListedLayers()
    {
        // IgnoreLayer writes the engine's 2D layer collision matrix, and the checks read sample
        // pairs back through Physics2D.
        UnitIgnoreLayer.IgnoreLayer();
        Assert.False(Physics2D.GetIgnoreLayerCollision((int)UnitLayer.Human, (int)UnitLayer.Building));
        Assert.False(Physics2D.GetIgnoreLayerCollision((int)UnitLayer.Room, (int)UnitLayer.Room));
        Assert.True(Physics2D.GetIgnoreLayerCollision((int)UnitLayer.Building, (int)UnitLayer.Building));
        Assert.True(Physics2D.GetIgnoreLayerCollision((int)UnitLayer.ControlBody, (int)UnitLayer.Human));
        Assert.True(Physics2D.GetIgnoreLayerCollision((int)UnitLayer.Unit, (int)UnitLayer.Unit));
    }

    [Fact]
    public void CommonConfigBuildsItsUrlsAndChannel()
    {
        Assert.Equal("GooglePlay-Production", CommonConfig.GetChannel());
        Assert.Equal("https://play.google.com/store/apps/details?id=com.brinefen.camerasimulator", CommonConfig.GetReviewUrl());
        Assert.False(CommonConfig.supportTestTool);
        // The server URL is checked only after InitServerUrl has filled it in.
        CommonConfig.InitServerUrl();
        Assert.Equal("https://api.studio.example/json", CommonConfig.ServerUrl);
    }
}
