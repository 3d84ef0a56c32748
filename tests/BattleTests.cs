/*
 * Drives the photo battle through the education screen and checks its effects frame by frame. Each
 * test enters the screen and clicks a stage, then uses HostInput clicks and swipes, direct
 * state-machine calls or reflection, and lets timed work run by advancing the game loop with
 * Frames. The unit lists come from the unit manager's active groups, so they are read only after
 * the click that builds the battle. The checks cover the room, buildings and humans, pathfinding,
 * the camera frame's show and result sequence, pooling of units and reward nodes, and closing back
 * to the stage list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EducationUI;
using FairyGUI;
using Pathfinding;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

/// <summary>The photo battle: a stage click builds the room, buildings and humans; the player swipes and
/// taps the camera frame; close goes back to the stage list.</summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// Enters the screen, clicks the first stage and runs one frame, so callers see the battle
    /// built and its first frame already run.
    /// </summary>
    static EducationNode StartBattle()
    {
        EducationNode node = EducationTests.Enter();
        Assert.True(HostInput.Click(node.uiNode.stageList.GetChildAt(0)));
        Frames(1);
        return node;
    }

    /// <summary>
    /// Cast throws if the group holds a unit of another type, so the group and T must match, as
    /// UnitGroup.Room does with Room.
    /// </summary>
    static List<T> Units<T>(EducationNode node, int group) where T : Unit => node.unitMgr.activeUnits(group).Cast<T>().ToList();

    /// <summary>Puts the human where the battle camera shows it at this screen point.</summary>
    static void PlaceOnScreen(Human human, Camera camera, Vector2 screen)
    {
        // Half-extents of the orthographic view in world units: h is half the height and w scales
        // it by the screen aspect, so a size of 5 on a 1920x1080 screen gives a w of about 8.89.
        float h = camera.orthographicSize, w = h * Screen.width / Screen.height;
        Vector3 c = camera.transform.position;
        // Maps the screen point to -1..1 on each axis around the camera centre, then into world
        // units with z at 0, so the screen centre lands on the camera position.
        human.node.transform.position = new Vector3(c.x + (screen.x / Screen.width * 2 - 1) * w, c.y + (screen.y / Screen.height * 2 - 1) * h, 0);
    }

    [Fact]
    public void StageClickStartsTheBattleWithRoomBuildingsAndHumans()
    {
        EducationNode node = EducationTests.Enter();
        var stage = (StageNode)node.uiNode.stageList.GetChildAt(0);
        // No Frames call follows the click, so the checks below see only what the click itself
        // built.
        Assert.True(HostInput.Click(stage));

        Assert.Equal("Battle", node.uiStatus.selectedPage);
        Assert.Equal(BattleStatus.Battle, node.battleState);
        BattleObject battle = node.battleNode.battleObject;
        Assert.Same(stage.stageConfig, battle.stageConfig);
        // Seven container children, the same count that a bare BattleScene builds in
        // ABattleSceneRunsItsFramesWithNoListeners.
        Assert.Equal(7, node.battleScene.container.childrenArray.Count());

        // One room whose four wall colliders are named by side and none is a trigger, so in Unity
        // they are solid walls rather than overlap sensors.
        Room room = Assert.Single(Units<Room>(node, UnitGroup.Room));
        Assert.Equal(new[] { "bottom", "left", "top", "right" }, room.colliderTable.Values);
        Assert.All(room.colliderTable.Keys, c => Assert.False(c.isTrigger));
        // Only building configs whose count equals IC.NotFound are expected as placed buildings,
        // and their number must match the Building units.
        var placed = stage.stageConfig.buildings.Values.Where(b => b.count == IC.NotFound).ToList();
        List<Building> buildings = Units<Building>(node, UnitGroup.Building);
        Assert.Equal(placed.Count, buildings.Count);
        Assert.NotEmpty(buildings);
        // A building's position is its grid cell minus half the grid size, scaled by unitsPerGrid,
        // so a building in the grid centre sits at the origin.
        Assert.Equal((new Vector2(placed[0].posX, placed[0].posY) - battle.gridSize / 2) * battle.unitsPerGrid, buildings[0].position);
        List<Human> humans = Units<Human>(node, UnitGroup.Human);
        // Fifty humans in all, ten of them built from humanConfigs[3].
        Assert.Equal(50, humans.Count);
        Assert.Equal(10, humans.Count(h => h.humanConfig == node.mainData.humanConfigRoot.humanConfigs[3]));

        // The pathfinding scan is checked one frame later, and it yields a single grid graph of
        // 100 by 100 nodes.
        Frames(1);
        var grid = (GridGraph)Assert.Single(AstarPath.active.ScannedGraphs);
        Assert.Equal(100 * 100, grid.CountNodes());

        // The stage list is off stage in the battle; a click that reached it would not restart it either.
        Assert.False(HostInput.Click(node.uiNode.stageList.GetChildAt(1)));
        // Calling the list's click handler directly skips hit testing, yet the battle object must
        // stay the same instance.
        node.uiNode.stageList.onClickItem.Call(node.uiNode.stageList.GetChildAt(1));
        Assert.Same(battle, node.battleNode.battleObject);
    }

    [Fact]
    public void HumansWanderThenLeaveAfterTheirPhoto()
    {
        EducationNode node = StartBattle();
        Human human = Units<Human>(node, UnitGroup.Human)[0];
        // A new human starts in HumanMove and walks toward a separate target object.
        Assert.IsType<HumanMove>(human.stateMachine.currentState);
        Vector3 target = human.moveObject.target.transform.position;
        Vector2 start = human.position;
        // After 30 frames the human must have left its start position.
        Frames(30);
        Assert.NotEqual(start, human.position);
        // Reporting arrival by hand must move the target at once.
        human.aiPath.OnTargetReached();
        Assert.NotEqual(target, human.moveObject.target.transform.position);
        target = human.moveObject.target.transform.position;
        // Without help, the target must be moved again within 280 frames.
        Frames(280);
        Assert.NotEqual(target, human.moveObject.target.transform.position);

        GameObject targetObject = human.moveObject.target;
        // Entering HumanPhoto destroys the move target and switches to the atk animation; == null
        // uses Unity's equality, which is true for a destroyed object even though the reference is
        // still held.
        Assert.True(human.stateMachine.TryEnter(State.HumanPhoto));
        Assert.True(targetObject == null);
        Assert.Equal("atk", human.sa.AnimationName);

        // The camera's show-end callback sends this photographed human to HumanDeath and flags
        // deleteLater; it leaves the active list, and its node is cleared, only after the next
        // frame.
        node.battleNode.battleObject.cameraObject.onShowEndAction();
        Assert.IsType<HumanDeath>(human.stateMachine.currentState);
        Assert.True(human.deleteLater);
        Frames(1);
        Assert.DoesNotContain(human, node.unitMgr.activeUnits(UnitGroup.Human));
        Assert.Null(human.node);
    }

    [Fact]
    public void SwipeMovesTheFrameAndTapsTakeShowAndPutAwayAPhoto()
    {
        EducationNode node = StartBattle();
        BattleNode battle = node.battleNode;
        CameraObject camera = battle.battleObject.cameraObject;

        Vector3 cameraStart = node.battleCamera.transform.position;
        // A 200-pixel horizontal swipe pans the battle camera right and briefly shrinks the frame
        // node, which is back at scale one 20 frames later.
        Assert.True(HostInput.Swipe(battle, 200, 0));
        Frames(5);
        Assert.True(node.battleCamera.transform.position.x > cameraStart.x);
        Assert.True(camera.cameraNode.scale.x < 1);
        Frames(20);
        Assert.Equal(Vector2.one, camera.cameraNode.scale);

        List<Human> humans = Units<Human>(node, UnitGroup.Human);
        // humans[0] goes inside the frame and humans[1] outside; the UI stage camera turns
        // frame-local points into screen points, and PlaceOnScreen turns those into battle world
        // positions.
        Human inFrame = humans[0], outside = humans[1];
        Camera stageCamera = GameObject.Find("Stage Camera").GetComponent<Camera>();
        // In the frame's lower right, and up-left of its top-left corner (outside the frame).
        BattleCameraNode frame = camera.cameraNode;
        PlaceOnScreen(inFrame, node.battleCamera, stageCamera.WorldToScreenPoint(frame.convertToWorldSpace(new Vector3(frame.width * 0.9f, frame.height * 0.9f))));
        PlaceOnScreen(outside, node.battleCamera, stageCamera.WorldToScreenPoint(frame.convertToWorldSpace(new Vector3(-100, -100))));

        // The first tap takes the photo: status becomes Show and only the human inside the frame
        // enters HumanPhoto.
        Assert.True(HostInput.Click(battle));
        Assert.Equal(CameraObjectStatus.Show, camera.status);
        Assert.IsType<HumanPhoto>(inFrame.stateMachine.currentState);
        Assert.IsType<HumanMove>(outside.stateMachine.currentState);
        // A tap before the photo has come waits for it.
        Assert.True(HostInput.Click(battle));
        Assert.Equal(CameraObjectStatus.Show, camera.status);
        // After 30 frames the frame is hidden and the newest child of photoResultNode is the
        // photo, with its texture shown.
        Frames(30);
        Assert.False(camera.cameraNode.visible);
        var photo = Assert.IsType<BattlePhotoNode>(battle.photoResultNode.GetChildAt(battle.photoResultNode.numChildren - 1));
        Assert.NotNull(photo.photoLoader2.texture);
        Assert.True(photo.photoLoader2.visible);
        // Kept so the end of the test can check that putting the photo away destroys it.
        RenderTexture shot = photo.photoRecordData.renderTexture;

        // The next tap moves to Result and plays the success animation.
        Assert.True(HostInput.Click(battle));
        Assert.Equal(CameraObjectStatus.Result, camera.status);
        Assert.True(battle.photoResultNode.successAni.playing);
        // Each 0.2 s tick shows a reward node at rewardNodePos, which goes back to the pool after its animation.
        var rewards = new HashSet<BattleShowRewardNode>();
        // The 150 frames are sampled one at a time, and every reward node seen must be visible,
        // animating and at rewardNodePos.
        for (int i = 0; i < 150; i++)
        {
            Frames(1);
            foreach (var reward in battle.photoResultNode.GetChildren().OfType<BattleShowRewardNode>())
            {
                Assert.True(reward.visible && reward.showAni.playing);
                Assert.Equal(battle.photoResultNode.rewardNodePos.xy, reward.xy);
                rewards.Add(reward);
            }
        }
        // At least one reward was shown and none is left on the node; popping as many nodes as
        // were seen returns exactly that set, so each one went back to the pool.
        Assert.NotEmpty(rewards);
        Assert.Empty(battle.photoResultNode.GetChildren().OfType<BattleShowRewardNode>());
        Assert.Equal(rewards, rewards.Select(_ => node.popBattleShowRewardNode()).ToHashSet());

        // A third tap returns to Stay and kills the photographed human. Thirty frames later the
        // human is gone, the photo is detached, the frame is visible again and the render texture
        // is destroyed.
        Assert.True(HostInput.Click(battle));
        Assert.Equal(CameraObjectStatus.Stay, camera.status);
        Assert.IsType<HumanDeath>(inFrame.stateMachine.currentState);
        Frames(30);
        Assert.DoesNotContain(inFrame, node.unitMgr.activeUnits(UnitGroup.Human));
        Assert.Null(photo.parent);
        Assert.True(camera.cameraNode.visible);
        Assert.True(shot == null);
    }

    [Fact]
    public void CloseDeletesTheUnitsAndReturnsToTheStageList()
    {
        EducationNode node = StartBattle();
        CameraObject camera = node.battleNode.battleObject.cameraObject;
        // Closing returns to the Education page in Prepare, with no battle object, no active unit
        // in any group and an empty effect layer.
        Assert.True(HostInput.Click(node.battleNode.closeButton));

        Assert.Equal("Education", node.uiStatus.selectedPage);
        Assert.Equal(BattleStatus.Prepare, node.battleState);
        Assert.Null(node.battleNode.battleObject);
        for (int group = 0; group < UnitGroup.Max; group++)
            Assert.Empty(node.unitMgr.activeUnits(group));
        Assert.Equal(0, node.battleNode.effectLayer.numChildren);
        // Five frames pass before the second start, so end-of-frame work from the close has run.
        Frames(5);

        // The restart reuses pooled humans, which must carry exactly one of each pathfinding
        // component, not one more per battle.
        Assert.True(HostInput.Click(node.uiNode.stageList.GetChildAt(0)));
        Assert.Equal(BattleStatus.Battle, node.battleState);
        List<Human> humans = Units<Human>(node, UnitGroup.Human);
        Assert.Equal(50, humans.Count);
        // The pooled nodes carry one set of pathfinding parts, and the walk reaches its targets.
        Assert.All(humans, h => Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { h.gameObject.GetComponents<AIPath>().Length,
            h.gameObject.GetComponents<AIDestinationSetter>().Length, h.gameObject.GetComponents<Pathfinding.RVO.RVOController>().Length,
            h.gameObject.GetComponents<SimpleSmoothModifier>().Length }));
        // Across all active units there is a single AstarPath component.
        Assert.Single(Enumerable.Range(0, UnitGroup.Max).SelectMany(g => node.unitMgr.activeUnits(g)).SelectMany(u => u.gameObject.GetComponents<AstarPath>()));
        List<Vector3> targets = humans.Select(h => h.moveObject.target.transform.position).ToList();
        // After 150 frames every human's target has moved, so walking still works in the second
        // battle.
        Frames(150);
        Assert.All(humans.Zip(targets), p => Assert.NotEqual(p.Second, p.First.moveObject.target.transform.position));
    }

    [Fact]
    public void UnitsKeepIdsBodiesFacingSkillsCollidersAndContacts()
    {
        EducationNode node = StartBattle();
        List<Human> humans = Units<Human>(node, UnitGroup.Human);
        // Human ids are unique, and each human reports the Human group.
        Assert.Equal(humans.Count, humans.Select(h => h.id).Distinct().Count());
        Assert.All(humans, h => Assert.Equal(UnitGroup.Human, h.group));
        Human human = humans[0];
        Building building = Units<Building>(node, UnitGroup.Building)[0];

        // With fixAngleType Right, a leftward velocity of (-2, 1) is copied to the Rigidbody2D and
        // flips the node by making scaleX negative.
        human.fixAngleType = FixAngleType.Right;
        human.updateLinearVelocity(new Vector2(-2, 1));
        Assert.Equal(new Vector2(-2, 1), human.gameObject.GetComponent<Rigidbody2D>().velocity);
        Assert.True(human.node.scaleX < 0);
        Assert.Equal(RigidbodyType2D.Dynamic, human.body.bodyType);
        Assert.Equal((int)UnitLayer.Human, human.gameObject.layer);
        Assert.Equal(NGraphics.sortingLayer, human.gameObject.GetComponent<SortingGroup>().sortingLayerName);

        // Triggering by class name and skill type builds a HumanDialogSkill bound to this human.
        Skill dialog = human.skillManager.triggerSkillInterval("HumanDialogSkill", "HumanSkill", false, null, 0, false);
        Assert.IsType<HumanDialogSkill>(dialog);
        Assert.Same(human, dialog.unit);

        // Forty frames on, the building has exactly one polygon collider: a four-point trigger
        // named body in its collider table.
        Frames(40);
        PolygonCollider2D box = building.gameObject.GetComponents<PolygonCollider2D>().Single();
        Assert.Equal("body", building.colliderTable[box]);
        Assert.True(box.isTrigger);
        Assert.Equal(4, box.GetPath(0).Length);

        Contact2D contact = null;
        human.onContactWithBuilding = c => contact = c;
        // OnTriggerEnter2D is non-public, so reflection calls it with the building's collider; the
        // handler must get this human, the building and the collider's name.
        typeof(UnitContactNode).GetMethod("OnTriggerEnter2D", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(human.node, new object[] { box });
        Assert.Same(human, contact.ownUnit);
        Assert.Same(building, contact.otherUnit);
        Assert.Equal("body", contact.otherColliderName);
        // Reset, so that a null after the room call shows that a wall collider produces no
        // building contact.
        contact = null;
        Room room = Units<Room>(node, UnitGroup.Room)[0];
        typeof(UnitContactNode).GetMethod("OnTriggerEnter2D", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(human.node, new object[] { room.colliderTable.Keys.First() });
        Assert.Null(contact);

        // push(false) disables the room and stacks it; createUnitByStack pops the same instance,
        // enables it and gives it a new, larger id.
        room.push(false);
        Assert.False(room.enable);
        Assert.Contains(room, node.unitMgr.unitStacks[UnitGroup.Room].stack);
        int oldId = room.id;
        Assert.Same(room, node.unitMgr.createUnitByStack(UnitGroup.Room, SingletonData<DataUtils>.Instance.popDict()));
        Assert.True(room.enable);
        Assert.True(room.id > oldId);

        // A dirty building is deleted at the frame's end: node gone, collider table empty and off
        // the active list.
        building.deleteDirty();
        Frames(1);
        Assert.Null(building.node);
        Assert.Empty(building.colliderTable);
        Assert.DoesNotContain(building, node.unitMgr.activeUnits(UnitGroup.Building));
    }

    [Fact]
    public void DirtyUnitsAreParkedOrDeletedAtTheEndOfTheFrame()
    {
        EducationNode node = StartBattle();
        Room room = Units<Room>(node, UnitGroup.Room)[0];
        Human human = Units<Human>(node, UnitGroup.Human)[0];
        // Marking clears active at once, but the room stays enabled until the frame ends.
        room.deleteDirty();
        human.deleteDirty();
        Assert.False(room.active);
        Assert.False(human.active);
        Assert.True(room.enable);

        // At the frame's end the room is parked (disabled, node kept, on its stack), while the
        // human is deleted (node and state cleared), leaving 49 of 50 humans.
        Frames(1);
        Assert.False(room.enable);
        Assert.NotNull(room.node);
        Assert.Contains(room, node.unitMgr.unitStacks[UnitGroup.Room].stack);
        Assert.Null(human.node);
        Assert.Null(human.stateMachine.currentState);
        Assert.Equal(49, node.unitMgr.activeUnits(UnitGroup.Human).Count());
        Frames(5);

        // Closing the battle deletes the parked room, which leaves the pool with it.
        Assert.True(HostInput.Click(node.battleNode.closeButton));
        Assert.Null(room.node);
        Assert.Empty(node.unitMgr.unitStacks[UnitGroup.Room].stack);
    }

    [Fact]
    public void ABattleSceneRunsItsFramesWithNoListeners()
    {
        // A BattleScene on a bare GameObject, outside the education screen, must run two frames
        // with no exception reported by the host and still build its seven container children.
        BattleScene scene = new GameObject("BattleScene").AddComponent<BattleScene>();
        Frames(2);
        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal(7, scene.container.childrenArray.Count());
    }

    [Fact]
    public void TheFrameOnlyPansOnLongSwipesWhileIdle()
    {
        EducationNode node = StartBattle();
        BattleNode battle = node.battleNode;
        Transform camera = node.battleCamera.transform;

        Vector3 start = camera.position;
        // A 40-pixel swipe is too short to pan, so the camera stays put after 15 frames.
        Assert.True(HostInput.Swipe(battle, 40, 0));
        Frames(15);
        Assert.Equal(start, camera.position);

        // Once a tap has put the frame in Show, even a 200-pixel vertical swipe leaves the camera
        // and the frame scale unchanged.
        Assert.True(HostInput.Click(battle));
        Assert.Equal(CameraObjectStatus.Show, battle.battleObject.cameraObject.status);
        Assert.True(HostInput.Swipe(battle, 0, 200));
        Frames(15);
        Assert.Equal(start, camera.position);
        Assert.Equal(Vector2.one, battle.battleObject.cameraObject.cameraNode.scale);
    }
}
