/*
 * Tests SkeletonAnimation, the Spine wrapper that also acts as a node. It covers creating
 * instances from asset names through string extensions, playing animations on tracks and reading
 * back their durations, series playback and actions that remove the graph after an animation, and
 * the CCNode side of the wrapper: tree order, sorting order, transform, cascading colour,
 * visibility and removal. It also covers bone and slot queries and pooling through CacheManager
 * and TrashMan. Timings assume 60 frames per second, so the 0.6 s "atk" lasts 36 frames and the
 * 0.8 s "move" lasts 48.
 */
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>SkeletonAnimation: Spine playback, the node side, bone and slot queries, pooled instances.</summary>
public class SkeletonTests : GameTest
{
    [Fact]
    public void AnimationsPlayByNameOnceOrLoopingAndChain()
    {
        SkeletonAnimation human = "human".getSkeletonAnimation(1f);
        string log = "";
        // setAnimation returns the animation's duration and uses track 0 when no track is given.
        Assert.Equal(0.6f, human.setAnimation("atk", false));
        human.state.GetCurrent(0).Complete += e => log += e.Animation.Name + ";";
        Assert.Equal(0.8f, human.setAnimation("move", true, 1));
        human.state.GetCurrent(1).Complete += e => log += e.Animation.Name + ";";
        // After 30 frames nothing has completed; by frame 50, atk has completed at frame 36 and
        // move at 48. By frame 98 the looping move completes again at 96, while the non-looping
        // atk does not.
        Frames(30);
        Assert.Equal("", log);
        Frames(20);
        Assert.Equal("atk;move;", log);
        Frames(48);
        Assert.Equal("atk;move;move;", log);
        // AnimationName reports track 0, which still names atk after it has completed.
        Assert.Equal("atk", human.AnimationName);

        // An unknown animation is rejected: setAnimationForTrack returns null, setAnimation
        // returns 0, and track 0 is left unchanged.
        Assert.Null(human.setAnimationForTrack(0, "fly", true));
        Assert.Equal(0f, human.setAnimation("fly", true));
        Assert.Equal("atk", human.AnimationName);

        // A series on a graph: each name once for its duration, the last one looping.
        SkeletonAnimation series = "human".getSkeletonAnimationGGraph(1f);
        // Each name plays once for its duration and the last one loops, so atk gives way to hold
        // after about 36 frames.
        series.runSeriesAnimation(new[] { "atk", "hold" });
        Frames(2);
        Assert.Equal("atk", series.AnimationName);
        Frames(40);
        Assert.Equal("hold", series.AnimationName);
        Assert.True(series.state.GetCurrent(0).Loop);

        // The effect of the education screen removes its graph when "ui2" has played.
        var panel = new GComponent();
        SkeletonAnimation effect = "eft_ui_417".getSkeletonAnimationGGraph(2);
        panel.AddChild(effect.graph);
        // The returned 1 s is the length of ui2; the graph is still attached at frame 50 and has
        // been removed by frame 70.
        Assert.Equal(1f, effect.runRemoveActionByAnimation("ui2"));
        Frames(50);
        Assert.Equal("ui2", effect.AnimationName);
        Assert.Same(panel, effect.graph.parent);
        Frames(20);
        Assert.Null(effect.graph.parent);
    }

    [Fact]
    public void SkeletonAnimationIsANodeAmongCCNodes()
    {
        CCNode root = CCNode.node<CCNode>("Root");
        SkeletonAnimation sa = "human".getSkeletonAnimation(1f);
        CCLabelTTF label = CCLabelTTF.label("l", "Arial", 10);
        CCNode after = CCNode.node<CCNode>("After");
        root.addChild(after, 2, "after");
        root.addChild(sa, 1, "sa");
        sa.addChild(label, 0, "label");
        // Children are ordered by z rather than by the order they were added, so sa at z 1 comes
        // before after at z 2, with label nested under sa.
        Assert.Equal("-,sa,label,after", NodeTests.Chain(root));
        Assert.Same(label, root.getChild("label", true));
        // refreshZorder numbers renderers in traversal order, giving sa 1 and its child label 2.
        SingletonData<BattleUtils>.Instance.refreshZorder(false, root);
        Assert.Equal(1, sa.render.sortingOrder);
        Assert.Equal(2, label.render.sortingOrder);

        sa.xy = new Vector2(3, 4);
        sa.scale = 2;
        sa.rotation = 90;
        label.xy = new Vector2(1, 0);
        Assert.True(sa.tf.localPosition == new Vector3(3, 4, 0));
        // label's (1,0) is scaled by 2 to (2,0), rotated 90 degrees to (0,2), then shifted by
        // (3,4), which gives (3,6).
        Assert.True(label.convertToWorldSpace(Vector2.zero) == new Vector2(3, 6));

        // With cascading on, the parent's colour and alpha reach both the skeleton and the label's
        // displayColor.
        sa.cascadeOpacityEnabled = sa.cascadeColorEnabled = true;
        label.cascadeOpacityEnabled = label.cascadeColorEnabled = true;
        sa.color = new Color(1, 0.5f, 0.5f);
        sa.alpha = 0.5f;
        Assert.Equal(0.5f, sa.Skeleton.A);
        Assert.Equal(0.5f, sa.Skeleton.G);
        Assert.Equal(new Color(1, 0.5f, 0.5f, 0.5f), label.displayColor);

        // Hiding sa also disables the renderer of its child, and showing it enables that renderer
        // again.
        sa.visible = false;
        Assert.False(sa.render.enabled);
        Assert.False(label.render.enabled);
        sa.visible = true;
        Assert.True(label.render.enabled);

        sa.removeFromParent();
        Assert.Equal("-,after", NodeTests.Chain(root));
        Assert.Null(sa.parent);
        // Removal detaches sa from the tree and also deactivates its GameObject.
        Assert.False(sa.gameObject.activeSelf);
    }

    [Fact]
    public void BonesAndSlotsAreFoundAndFollowed()
    {
        SkeletonAnimation sa = "human".getSkeletonAnimation(1f);
        sa.xy = new Vector2(10, 0);
        Bone body = sa.getBoneByName("body");
        Assert.Null(sa.getBoneByName("tail"));
        // WorldY is in skeleton space and does not include the node's x offset of 10.
        Assert.Equal(90f, body.WorldY);

        CCNode follower = CCNode.node<CCNode>("Follower");
        sa.UpdateComplete += a => follower.updatePropertyByBone(body);
        // The new rotation takes effect on the next update, and the follower hooked on
        // UpdateComplete copies the bone's rotation and its skeleton-space position (0,90).
        sa.setBoneRotation(body, 30);
        Frames(1);
        Assert.Equal(30f, sa.getBoneRotation("body"));
        Assert.Equal(30f, follower.rotation, 3);
        Assert.True(follower.xy == new Vector2(0, 90));

        var other = new GameObject("Other");
        other.transform.localPosition = new Vector3(0, 50, 0);
        // The bone's world point (10,90) taken relative to other at (0,50) gives (10,40).
        Assert.True(sa.getBonePosition(other, "body") == new Vector3(10, 40, 0));

        Slot box = sa.getSlotByName("box");
        Assert.Same(box, sa.getSlotByAttachmentName("box"));
        Assert.True(sa.getRegionAttachmentPosition(box) == new Vector3(0, 90, 0));
        // Clearing the attachment also makes lookup by attachment name fail, and an unknown
        // attachment name leaves the slot empty.
        sa.setAttachment("box", null);
        Assert.Null(box.Attachment);
        Assert.Null(sa.getSlotByAttachmentName("box"));
        sa.setAttachment("box", "missing");
        Assert.Null(box.Attachment);
    }

    [Fact]
    public void InstancesComeFromThePoolByKeyAndReturnWhenRemoved()
    {
        SkeletonDataAsset data = CacheManager.AddSkeletonDataAsset("eft_ui_417", 2);
        // Skeleton data is cached by name and scale, so asking again returns the same asset.
        Assert.Same(data, CacheManager.AddSkeletonDataAsset("eft_ui_417", 2));
        var graph = new GGraph();
        SkeletonAnimation sa = "eft_ui_417".getSkeletonAnimationGGraph(2, graph);
        Assert.Same(data, sa.skeletonDataAsset);
        // A graph-based instance is wrapped in a SaWrapper that holds both the animation and its
        // GameObject.
        var wrapper = (SaWrapper)graph.displayObject;
        Assert.Same(sa, wrapper.sa);
        Assert.Same(sa.gameObject, wrapper.wrapTarget);
        Assert.NotSame(sa, "eft_ui_417".getSkeletonAnimation(2));

        Assert.Equal(1f, sa.runRemoveActionByAnimationAsINode("ui2"));
        // After the 1 s action the instance is inactive, parked under TrashMan, and its animation
        // is cleared.
        Frames(70);
        Assert.False(sa.gameObject.activeSelf);
        Assert.Same(TrashMan.instance.transform, sa.tf.parent);
        Assert.Null(sa.AnimationName);

        // Asking again with the same key and graph reuses the pooled instance and reactivates it,
        // keeping the same wrapper.
        SkeletonAnimation again = "eft_ui_417".getSkeletonAnimationGGraph(2, graph);
        Assert.Same(sa, again);
        Assert.True(again.gameObject.activeSelf);
        Assert.Same(wrapper, graph.displayObject);
    }
}
