/*
 * Puts a fixed building into the battle node and marks the grid cells it covers. popPrepare pulls
 * the instance data and its config out of the unit's config dictionary. popNode then uses both to
 * spawn the skeleton animation and to write the building's footprint into the battle grid.
 * pushNode detaches the animation before the base teardown runs. The building reports a sensor for
 * every fixture and asks for skeleton-body colliders from slots named like "box".
 */
using UnityEngine;
using Spine.Unity;
using Pathfinding.RVO;
using Pathfinding;

/// <summary>
/// 建筑的单元体
/// </summary>
public class Building : Unit
{
    /// <summary>
    /// 所在层
    /// </summary>
    public override UnitLayer originLayer
    {
        get { return UnitLayer.Building; }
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
    /// 单元体类型名
    /// </summary>
    public override string unitType
    {
        get { return "Building"; }
    }

    /// <summary>
    /// 父节点
    /// </summary>
    public override INode parentNode
    {
        get { return mainNode.battleScene.battleNode; }
    }

    /// <summary>
    /// 骨骼体名
    /// </summary>
    public override string[] skeletonBodyName
    {
        get { return new string[] { "box" }; }
    }
    
    /// <summary>
    /// 是否需要骨骼体碰撞
    /// </summary>
    protected override bool needSkeletonBody
    {
        get { return true; }
    }

    /// <summary>
    /// 建筑的配置
    /// </summary>
    public BuildingConfig buildingConfig { get; private set; }
    
    /// <summary>
    /// 建筑实例数据
    /// </summary>
    public BuildingInstanceData buildingInstanceData { get; private set; }
    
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
        
        // The "as" cast yields null when the "data" entry is not a BuildingInstanceData. The next
        // line dereferences the result, so that entry must hold one.
        buildingInstanceData = DictionaryConvert.objectValue<string,object>(_config, "data", null) as BuildingInstanceData;
        // popNode reads both buildingConfig and buildingInstanceData, so popPrepare must run
        // before popNode.
        buildingConfig = buildingInstanceData.buildingConfig;
    }

    /// <summary>
    /// 加载显示
    /// </summary>
    public override void popNode()
    {
        base.popNode();
        
        sa = SkeletonAnimation_Init.getSkeletonAnimation(buildingConfig.anime, 1f);
        node.addChild(sa);
        
        // Passes the grid position and the four extents in a fixed order: Y positive, Y negative,
        // X negative, X positive. Swapping any two marks the wrong cells.
        mainNode.battleNode.battleObject.setGridState(
            buildingInstanceData.pos,
            buildingConfig.sizeYPositive,
            buildingConfig.sizeYNegative,
            buildingConfig.sizeXNegative,
            buildingConfig.sizeXPositive
            );
    }

    /// <summary>
    /// 删除显示
    /// </summary>
    public override void pushNode()
    {
        // Clearing sa after detaching means a second pushNode skips this block. The animation is
        // removed before base.pushNode tears down the node that holds it.
        if(sa != null)
        {
            sa.removeFromParent();
            sa = null;
        }
        
        base.pushNode();
    }
}
