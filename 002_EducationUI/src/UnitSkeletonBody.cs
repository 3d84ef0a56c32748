/*
 * Manages one SkeletonPartGroup for each SkeletonAnimation attached to a unit. addGroup copies
 * this object's settings into the new group. Only changes to unitNode and prepareTime reach groups
 * that already exist. update ticks every group while the body is not paused and the unit's node is
 * visible, and then resets the unit's centre of mass. getCenter uses the first group's averaged
 * centre. removeAllGroup stops the groups and returns the pooled list, after which this object
 * holds no list.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// 单元体骨骼体
/// </summary>
public class UnitSkeletonBody
{
    /// <summary>
    /// 骨骼体组
    /// </summary>
    ExtendList<SkeletonPartGroup> _groups;

    /// <summary>
    /// 单元体
    /// </summary>
    public Unit unit;

    /// <summary>
    /// 单元体节点
    /// </summary>
    UnitNode _unitNode;
    public UnitNode unitNode
    {
        set
        {
            _unitNode = value;
            
            foreach(SkeletonPartGroup g in _groups.ToArray)
            {
                // When no override node is set, each group falls back to the unit's own node.
                g.unitNode = _unitNode ? _unitNode : unit.node;
            }
        }

        get
        {
            return _unitNode;
        }
    }
    
    /// <summary>
    /// 第一个骨骼体组
    /// </summary>
    public SkeletonPartGroup _firstGroup = null;
    
    /// <summary>
    /// 名字
    /// </summary>
    public string name = null;
    
    /// <summary>
    /// 是暂停
    /// </summary>
    public bool isPause = false;
    
    /// <summary>
    /// 连续的
    /// </summary>
    public bool continuous = true;
    
    /// <summary>
    /// 准备时间
    /// </summary>
    float _prepareTime = 0f;
    public float prepareTime
    {
        set
        {
            _prepareTime = value;
            
            foreach(SkeletonPartGroup g in _groups.ToArray)
            {
                g.prepareTime = _prepareTime;
            }
        }

        get
        {
            return _prepareTime;
        }
    }

    /// <summary>
    /// 忽略身体
    /// </summary>
    public bool ignoreBody = false;
    
    /// <summary>
    /// 构造函数
    /// </summary>
    public UnitSkeletonBody()
    {
        // The list comes from a shared pool and goes back to it in removeAllGroup.
        _groups = SingletonData<DataUtils>.Instance.popSaPartGroup();
        
        isPause = false;
        continuous = true;
        name = "box";
        // Goes through the property setter. The list is still empty at this point, so no group is
        // touched.
        prepareTime = 0.5f;
        ignoreBody = false;
    }
    
    /// <summary>
    /// 添加组成
    /// </summary>
    public void addGroup(SkeletonAnimation sa)
    {
        if(sa == null)
            return;

        // A second call with the same animation is ignored, so each animation has at most one
        // group.
        bool isNew = IntConvert.isNotFound(_groups.FindIndex(s => s.sa == sa));
        if(!isNew)
            return;

        SkeletonPartGroup group = new SkeletonPartGroup();
        group.unit = unit;
        // name, continuous and ignoreBody are copied only here. Changing them later does not
        // affect groups that already exist.
        group.unitNode = _unitNode ? _unitNode : unit.node;
        group.sa = sa;
        group.name = name;
        group.continuous = continuous;
        group.ignoreBody = ignoreBody;
        group.prepareTime = prepareTime;
        // Setting Prepare triggers the group's status setter, which reads prepareTime and tries to
        // build parts at once. That is why every field is assigned before this line.
        group.status = SkeletonPartGroupStatus.Prepare;
        _groups.Add(group);

        // The first group stays the earliest one added until it is removed.
        _firstGroup = _groups.Count > 0 ? _groups[0] : null;
    }
    
    /// <summary>
    /// 移除组成
    /// </summary>
    public void removeGroup(SkeletonAnimation sa)
    {
        int index = _groups.FindIndex(s => s.sa == sa);
        // 未找到
        if(IntConvert.isNotFound(index))
            return;

        // stop deletes the group's colliders and returns its pooled list before it leaves the
        // list.
        _groups[index].stop();
        _groups.RemoveAt(index);

        _firstGroup = _groups.Count > 0 ? _groups[0] : null;
    }
    
    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="dt">周期时长</param>
    public void update(float dt)
    {
        if(isPause == true)
            return;
        
        if(!unit.node.visible)
            return;

        foreach(SkeletonPartGroup group in _groups.ToArray)
        {
            group.update(dt);
        }
        
        // Runs every tick, after all groups have updated.
        unit.centerOfMass = Vector2.zero;
    }
    
    /// <summary>
    /// 创建所有组的部件
    /// </summary>
    public void createAllGroupParts()
    {
        // Prepare rebuilds the parts of any group that has none. deleteAllGroupParts uses Over,
        // which deletes them.
        foreach(SkeletonPartGroup group in _groups.ToArray)
        {
            group.status = SkeletonPartGroupStatus.Prepare;
        }
    }
    
    /// <summary>
    /// 删除所有组的部件
    /// </summary>
    public void deleteAllGroupParts()
    {
        foreach(SkeletonPartGroup group in _groups.ToArray)
        {
            group.status = SkeletonPartGroupStatus.Over;
        }
    }

    /// <summary>
    /// 移除所有动画组
    /// </summary>
    public void removeAllGroup()
    {
        foreach(SkeletonPartGroup group  in _groups.ToArray)
        {
            group.stop();
        }

        _groups.Clear();
        _firstGroup = null;

        // Setting unitNode runs the setter's loop over the list, which is already empty. Doing
        // this after the list is nulled would throw.
        unit = null;
        unitNode = null;
        SingletonData<DataUtils>.Instance.pushSaPartGroup(_groups, true);
        _groups = null;
    }
    
    /// <summary>
    /// 更新用户的身体
    /// <summary>
    public void updateUserBody(SkeletonAnimation sa, string userData)
    {
        // Only the first group that uses the given animation is updated.
        foreach(SkeletonPartGroup group  in _groups.ToArray)
        {
            if(group.sa == sa)
            {
                group.updateUserBody(userData);
                return;
            }
        }
    }

    /// <summary>
    /// 获取中心
    /// <summary>
    public Vector3 getCenter()
    {
        // Falls back to the unit's body centre when the body is paused or has no groups.
        if(isPause == true || _groups.Count == 0)
            return unit.bodyCenter;
        return _firstGroup.getCenter();
    }
};
