/*
 * Builds a wandering human as a dynamic physics unit that finds its path with A* and local
 * avoidance. popPrepare reads the HumanConfig. popNode adds the skeleton animation and drops the
 * human on a random grid cell. popBody and popFixture give it a dynamic body that faces its
 * velocity and a box collider. popExtraParts creates the move object, adds the pathing components,
 * starts the state machine from the config and starts the dialog skill. pushExtraParts undoes
 * these steps, and enableUpdate drives the move object each tick while it exists. HumanRecordData
 * is a plain record of one human's config index, position, animation and direction.
 */
using UnityEngine;
using Spine.Unity;
using Pathfinding.RVO;
using Pathfinding;
using System;

/// <summary>
/// 人类的录像数据
/// </summary>
public class HumanRecordData
{
    public int configIndex;
    public Vector2 pos;
    public string aniName;
    public float aniTime;
    public float moveDir;
};

/// <summary>
/// 人类
/// </summary>
public class Human : Unit
{
    /// <summary>
    /// 人类的移动单元体
    /// </summary>
    public HumanMoveObject moveObject;
    /// <summary>
    /// Filled by startAStar when the extra parts load, and destroyed again by stopAStar.
    /// </summary>
    public RVOController rvoController;

    /// <summary>
    /// Invoked by beginContactWithHuman and beginContactWithBuilding. A null callback means the
    /// contact is ignored.
    /// </summary>
    public Action<Contact2D> onContactWithHuman = null;
    public Action<Contact2D> onContactWithBuilding = null;

    /// <summary>
    /// 所在层
    /// </summary>
    public override UnitLayer originLayer
    {
        get { return UnitLayer.Human; }
    }
    
    /// <summary>
    /// 是否支持堆栈
    /// </summary>
    public override bool supportStack
    {
        get { return false; }
    }
    
    /// <summary>
    /// 是否有触发
    /// </summary>
    /// <returns></returns>
    protected override bool sensor(string userData)
    {
        return true;
    }
    
    /// <summary>
    /// 人类的类型名
    /// </summary>
    public override string unitType
    {
        get { return "Human"; }
    }

    /// <summary>
    /// 父节点
    /// </summary>
    public override INode parentNode
    {
        get { return mainNode.battleScene.battleNode; }
    }

    /// <summary>
    /// 身体的大小
    /// </summary>
    public virtual Vector2 bodySize
    {
        // popFixture halves these sizes, because the polygon shape takes half extents.
        get { return new Vector2(120f, 180f); }
    }

    /// <summary>
    /// 身体的偏移
    /// </summary>
    public virtual Vector2 bodyOffset
    {
        get { return Vector2.zero; }
    }
    
    /// <summary>
    /// 人类的配置
    /// </summary>
    public HumanConfig humanConfig { get; private set; }

    /// <summary>
    /// 是否需要使用状态管理者
    /// </summary>
    public override bool needStateMachine
    {
        get { return true; }
    }

    protected virtual string[] stateTypes
    {
        // Builds a new array from the config list on every read. It needs humanConfig, so it is
        // only valid after popPrepare.
        get { return humanConfig.stateTypes.ToArray(); }
    }

    /// <summary>
    /// 醒来的状态类型
    /// </summary>
    protected virtual string awakeStateType
    {
        get { return humanConfig.stateConfig.awake; }
    }
    
    /// <summary>
    /// 战斗中的物体
    /// </summary>
    public BattleObject battleObject
    {
        get { return mainNode.battleNode.battleObject; }
    }
    
    /// <summary>
    /// 是否需要排序物体
    /// </summary>
    /// <value></value>
    public override bool needSortGroup
    {
        get { return true; }
    }
    
    /// <summary>
    /// 排序的游戏物体
    /// </summary>
    /// <value></value>
    public override GameObject sortGroupGameObject
    {
        get { return gameObject; }
    }

    /// <summary>
    /// 加载准备
    /// </summary>
    public override void popPrepare()
    {
        base.popPrepare();
        
        // The "as" cast yields null when the "config" entry is not a HumanConfig. popNode,
        // stateTypes and awakeStateType all dereference humanConfig.
        humanConfig = DictionaryConvert.objectValue<string,object>(_config, "config", null) as HumanConfig;
    }

    /// <summary>
    /// 加载显示
    /// </summary>
    public override void popNode()
    {
        base.popNode();
        
        sa = SkeletonAnimation_Init.getSkeletonAnimation(humanConfig.baseConfig.anime, 1f);
        node.addChild(sa);
        node.zOrder = 3;
        
        setPosition();
    }

    /// <summary>
    /// 加载身体碰撞
    /// </summary>
    public override void popBody()
    {
        base.popBody();
        
        // The body is dynamic and turns to face its velocity. It starts at rest, so movement only
        // begins once something sets a speed or velocity.
        bodyType = RigidbodyType2D.Dynamic;
        fixAngleType = FixAngleType.FaceToVelocity;
        velocitySpeed = 0f;
        velocity = Vector2.zero;
    }

    /// <summary>
    /// 加载碰撞体
    /// </summary>
    public override void popFixture()
    {
        base.popFixture();
        
        // With the default size this gives half extents 60 and 90, a 120 by 180 box centred on
        // bodyOffset.
        PolygonCollider2DShape shape = new PolygonCollider2DShape(bodySize.x * 0.5f, bodySize.y * 0.5f, this.bodyOffset);
        createFixture(shape, "body");
    }

    /// <summary>
    /// 加载额外的功能
    /// </summary>
    public override void popExtraParts()
    {
        base.popExtraParts();
        
        // Created before the state machine starts so states can use it. enableUpdate checks it for
        // null, so it only runs between popExtraParts and pushExtraParts.
        moveObject = new HumanMoveObject();
        moveObject.human = this;
        
        startAStar();
        
        // Reload has to come before Begin, because Begin runs with the state list and the awake
        // state loaded here.
        stateMachine.Reload(stateTypes, awakeStateType);
        stateMachine.Begin();
        
        // The skill is tagged "HumanSkill", which is the tag pushExtraParts uses to remove it.
        triggerSkillInterval("HumanDialogSkill", "HumanSkill", false, null, false);
    }
    
    /// <summary>
    /// 删除额外的功能
    /// </summary>
    public override void pushExtraParts()
    {
        // Stops the state machine first, so no state acts on the move object or the pathing
        // components after they are cleared and destroyed below.
        stateMachine.push();
        moveObject = null;
        
        stopAStar();
        
        removeSkillByTag("HumanSkill");
        
        base.pushExtraParts();
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        if(moveObject != null)
            moveObject.update(dt);
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    public virtual void setPosition()
    {
        // Picks a random cell index along each axis, subtracts half the grid size to centre the
        // result on the origin, and scales it to units. For example, grid width 10 and index 7
        // give 7 - 5 = 2, then 2 * unitsPerGrid.
        float x = (IntConvert.toCCRandomIndex((int)mainNode.battleNode.battleObject.gridSize.x) - mainNode.battleNode.battleObject.gridSize.x / 2f);
        float y = (IntConvert.toCCRandomIndex((int)mainNode.battleNode.battleObject.gridSize.y) - mainNode.battleNode.battleObject.gridSize.y / 2f);
        position = new Vector2(x, y) * mainNode.battleNode.battleObject.unitsPerGrid;
    }
    
    /// <summary>
    /// 播放碰撞动画
    /// </summary>
    public float playHoldAnime()
    {
        // Loops the named clip and returns whatever setAnimation reports. playPhotoOverAnime plays
        // this same "hold" clip.
        return sa.setAnimation("hold", true);
    }

    /// <summary>
    /// 播放移动动画
    /// </summary>
    public float playMoveAnime()
    {
        return sa.setAnimation("move", true);
    }

    /// <summary>
    /// 播放拍照动画
    /// </summary>
    public float playPhotoAnime()
    {
        return sa.setAnimation("atk", true);
    }
    
    /// <summary>
    /// 播放拍照结束的动画
    /// </summary>
    public float playPhotoOverAnime()
    {
        return sa.setAnimation("hold", true);
    }
    
    /// <summary>
    /// 播放对白文字
    /// </summary>
    public void playDialogText(string dialog)
    {
        // Takes a text node from mainNode's pool. It converts this unit's node origin into the top
        // effect layer's space, so the yellow text appears over the human.
        EducationUI.UnitTextNode node = mainNode.popUnitTextNode();
        Vector2 center = this.node.transformPoint(Vector2.zero, mainNode.battleNode.topEffectLayer);
        node.playTextAnime(mainNode, Vector2.zero, dialog, Color.yellow, center);
    }
    
    /// <summary>
    /// 路径
    /// <summary>
    public HumanAiPath aiPath { get; private set; }
    
    /// <summary>
    /// 目的地设置者
    /// <summary>
    public AIDestinationSetter aiDestinationSetter { get; private set; }
    
    /// <summary>
    /// 平滑建模
    /// <summary>
    public SimpleSmoothModifier smoothModifier { get; private set; }

    private void startAStar()
    {
        // Adds the path follower to this unit's own GameObject. It uses no rotation and zero
        // gravity, and it stops at the destination with a zero end-reached distance.
        aiPath = this.gameObject.AddComponent<HumanAiPath>();
        aiPath.orientation = OrientationMode.ZAxisForward;
        aiPath.enableRotation = false;
        aiPath.gravity = Vector3.zero;
        aiPath.radius = 0.15f;
        aiPath.maxAcceleration = 100f;
        aiPath.whenCloseToDestination = CloseToDestinationMode.Stop;
        aiPath.endReachedDistance = 0f;
        aiPath.pickNextWaypointDist = 0.5f;

        aiDestinationSetter = this.gameObject.AddComponent<AIDestinationSetter>();
        
        // The local avoidance agent considers at most 5 neighbours and locks in place while it is
        // not moving.
        rvoController = this.gameObject.AddComponent<RVOController>();
        rvoController.maxNeighbours = 5;
        rvoController.lockWhenNotMoving = true;

        // Smooths the found path with Bezier curves before the follower walks it.
        smoothModifier = this.gameObject.AddComponent<SimpleSmoothModifier>();
        smoothModifier.smoothType = SimpleSmoothModifier.SmoothType.Bezier;
        smoothModifier.subdivisions = 10;
        smoothModifier.iterations = 2;
        smoothModifier.uniformLength = false;
        smoothModifier.maxSegmentLength = 2;
        smoothModifier.bezierTangentLength = 1;
        smoothModifier.offset = 5;
        smoothModifier.factor = 0.2f;
    }

    private void stopAStar()
    {
        // DestroyImmediate removes the components before this call returns, unlike Destroy, which
        // waits until the end of the frame.
        GameObject.DestroyImmediate(aiPath);
        GameObject.DestroyImmediate(aiDestinationSetter);
        GameObject.DestroyImmediate(rvoController);
        GameObject.DestroyImmediate(smoothModifier);
    }

    /// <summary>
    /// Virtual, so subclasses can replace the forwarding. By default it only invokes
    /// onContactWithHuman when that is set.
    /// </summary>
    public virtual void beginContactWithHuman(Contact2D contact)
    {
        onContactWithHuman?.Invoke(contact);
    }

    public virtual void beginContactWithBuilding(Contact2D contact)
    {
        onContactWithBuilding?.Invoke(contact);
    }
};
