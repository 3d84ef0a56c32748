/*
 * Builds the room as a unit that spans the battle area: four walls enclose it, and it hosts the A*
 * grid and the local avoidance simulator that the humans use. popNode moves the node back by half
 * the room size, so the room's local origin sits at its lower-left corner. popFixture adds the
 * walls. popExtraParts adds the A* component, a grid graph, an RVO navmesh and a simulator to the
 * node's GameObject, and subscribes to camera moves. aStarPathScan sizes, centres and scans the
 * graph, at most once per startAStar. pushExtraParts destroys the components and unsubscribes.
 */
using UnityEngine;
using Spine.Unity;
using Pathfinding.RVO;
using Pathfinding;

/// <summary>
/// 房间的单元体
/// </summary>
public class Room : Unit
{
    /// <summary>
    /// 寻路组件
    /// </summary>
    public AstarPath aStarPath;
    
    /// <summary>
    /// 网格图
    /// </summary>
    public GridGraph gridGraph;
    
    /// <summary>
    /// 避障网格
    /// </summary>
    public RVONavmesh rvoNavmesh;
    
    /// <summary>
    /// 避障模拟器
    /// </summary>
    public RVOSimulator rvoSimulator;
    
    /// <summary>
    /// 战斗框格每格子长度
    /// </summary>
    float _battleBoxGridLen;
    
    /// <summary>
    /// 战斗框格子数
    /// </summary>
    int _battleBoxGridX;
    
    /// <summary>
    /// 战斗框格子数
    /// </summary>
    int _battleBoxGridY;
    
    /// <summary>
    /// 可以扫描
    /// </summary>
    bool _canScan;
    
    /// <summary>
    /// 是否支持堆栈
    /// </summary>
    public override bool supportStack
    {
        get { return true; }
    }

    /// <summary>
    /// 是否需要骨骼体碰撞
    /// </summary>
    protected override bool needSkeletonBody
    {
        get { return false; }
    }

    /// <summary>
    /// 是否有触发
    /// </summary>
    /// <returns></returns>
    protected override bool sensor(string userData)
    {
        return false;
    }

    /// <summary>
    /// 所在层
    /// </summary>
    public override UnitLayer originLayer
    {
        get { return UnitLayer.Room; }
    }

    /// <summary>
    /// 父节点
    /// </summary>
    public override INode parentNode
    {
        get { return mainNode.battleScene.battleNode; }
    }

    /// <summary>
    /// 单元体类型名
    /// </summary>
    public override string unitType
    {
        get { return "Room"; }
    }

    public Vector2 roomSize
    {
        // For example, a 20 by 10 grid at 100 units per cell gives a room of 2000 by 1000.
        get { return mainNode.battleNode.battleObject.gridSize * mainNode.battleNode.battleObject.unitsPerGrid; }
    }

    public float swipeSpeed
    {
        get {  return 15f; }
    }

    /// <summary>
    /// 加载显示
    /// </summary>
    public override void popNode()
    {
        base.popNode();
        // With a 2000 by 1000 room at position zero, the node moves to (-1000, -500), so local (0,
        // 0) is the room's corner.
        position = position - roomSize / 2f;
    }
    
    /// <summary>
    /// 房间的框大小
    /// </summary>
    public Rect roomBox { get; private set; }
    
    /// <summary>
    /// 加载碰撞体
    /// </summary>
    public override void popFixture()
    {
        base.popFixture();
        
        // Four wall strips 100 units thick sit just outside the room edges, each four times the
        // room length so corners overlap (the shape takes half sizes).
        float topBottomHalfHeight = 50f;
        float sideHalfWidth = 50f;
        
        // For a 2000-wide room, the bottom strip has a half width of 4000 and is centred at x =
        // 1000, so it spans -3000 to 5000. Its top edge sits at y = 0.
        PolygonCollider2DShape bottomShape = new PolygonCollider2DShape(roomSize.x * 2f, topBottomHalfHeight, new Vector2(roomSize.x * 0.5f, -topBottomHalfHeight));
        createFixture(bottomShape, "bottom");
        
        PolygonCollider2DShape leftShape = new PolygonCollider2DShape(sideHalfWidth, roomSize.y * 2f, new Vector2(-sideHalfWidth, roomSize.y * 0.5f));
        createFixture(leftShape, "left");
        
        PolygonCollider2DShape topShape = new PolygonCollider2DShape(roomSize.x * 2f, topBottomHalfHeight, new Vector2(roomSize.x * 0.5f, topBottomHalfHeight + roomSize.y));
        createFixture(topShape, "top");
        
        PolygonCollider2DShape rightShape = new PolygonCollider2DShape(sideHalfWidth, roomSize.y * 2f, new Vector2(roomSize.x + sideHalfWidth, roomSize.y * 0.5f));
        createFixture(rightShape, "right");
    }

    /// <summary>
    /// 加载额外的功能
    /// </summary>
    public override void popExtraParts()
    {
        base.popExtraParts();
        
        // The pathing components are added before the camera subscription. pushExtraParts removes
        // both in the opposite order.
        startAStar();
        
        mainNode.battleNode.battleObject.cameraObject.onMoveCameraAction += OnMoveCameraAction;
    }
    
    /// <summary>
    /// 删除额外的功能
    /// </summary>
    public override void pushExtraParts()
    {
        stopAStar();
        
        mainNode.battleNode.battleObject.cameraObject.onMoveCameraAction -= OnMoveCameraAction;
        
        base.pushExtraParts();
    }

    void OnMoveCameraAction(float dt, Vector2 dir)
    {

    }

    /// <summary>
    /// 每个像素的单位长度
    /// </summary>
    public float unitsPerPixel { get; private set; }

    private void startAStar()
    {
        Vector2 maxPos = roomSize;
        Vector2 minPos = Vector2.zero;
        // The rect spans the room from its near corner, so xMin and yMin are zero.
        roomBox = new Rect(
            minPos.x, minPos.y,
            maxPos.x - minPos.x,
            maxPos.y - minPos.y
            );

        // Pathing cells are half a grid cell, so each axis has twice as many cells as grid cells.
        // For example, 20 grid cells at 100 units give a length of 50 and floor(2000 / 50) = 40
        // cells.
        _battleBoxGridLen = mainNode.battleNode.battleObject.unitsPerGrid / 2f;
        _battleBoxGridX = Mathf.FloorToInt(roomBox.width / _battleBoxGridLen);
        _battleBoxGridY = Mathf.FloorToInt(roomBox.height / _battleBoxGridLen);

        aStarPath = node.go.AddComponent<AstarPath>();
        gridGraph = aStarPath.data.AddGraph(typeof(GridGraph)) as GridGraph;
        gridGraph.collision.use2D = true;
        // Grid nodes check for 2D colliders on the Building and Room layers, so building boxes and
        // the room walls can block nodes.
        gridGraph.collision.mask = LayerMask.GetMask("Building", "Room");
        gridGraph.rotation = new Vector3(270f, 270f, 90f);

        rvoNavmesh = node.go.AddComponent<RVONavmesh>();
        rvoNavmesh.wallHeight = 1f;

        rvoSimulator = node.go.AddComponent<RVOSimulator>();
        rvoSimulator.movementPlane = MovementPlane.XY;

        // Read once here. aStarPathScan multiplies the cell length by it to get the graph's node
        // size.
        unitsPerPixel = SingletonData<BattleUtils>.Instance.unitsPerPixel;

        // This is the only place that sets the flag to true, so each startAStar allows exactly one
        // scan.
        _canScan = true;
    }
    
    public void aStarPathScan()
    {
        // Further calls do nothing until startAStar runs again.
        if (!_canScan)
            return;
        _canScan = false;
            
        // The graph gets the cell counts computed in startAStar and a node size of cell length
        // times unitsPerPixel.
        gridGraph.SetDimensions(_battleBoxGridX, _battleBoxGridY, _battleBoxGridLen * unitsPerPixel);
        // The centre is half the grid extent plus the room box's minimum, which is zero, in the
        // room node's local space. The node then converts it to world space.
        Vector3 center = new Vector3(_battleBoxGridX * _battleBoxGridLen * 0.5f + roomBox.xMin, _battleBoxGridY * _battleBoxGridLen * 0.5f + roomBox.yMin);
        gridGraph.center = node.convertToWorldSpace(center);
        
        // Scans through the static active AstarPath instance, not through the aStarPath field.
        AstarPath.active.Scan();
    }

    /// <summary>
    /// 停止路径
    /// <summary>
    private void stopAStar()
    {
        // The grid graph is held in aStarPath's data, so it is not destroyed separately.
        GameObject.DestroyImmediate(aStarPath);
        GameObject.DestroyImmediate(rvoNavmesh);
        GameObject.DestroyImmediate(rvoSimulator);
    }
};
