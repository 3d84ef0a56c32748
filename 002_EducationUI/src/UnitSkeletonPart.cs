/*
 * Creates one SkeletonPartFixture for each Spine slot whose name matches the group's body name,
 * and cycles the fixtures through a status. In Prepare, the group builds its parts and moves to
 * Stay if it has any; otherwise it retries every prepareTime seconds. In Stay, it checks every 0.1
 * seconds whether any collider still exists and rebuilds through Prepare when none does. Over
 * deletes all parts. Each update also ticks every fixture and recomputes a centre from the unit's
 * body centre plus the average of the collider centres. getBodyUserData turns slot names into
 * collider tags.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// 单元体骨骼体组状态
/// </summary>
public enum SkeletonPartGroupStatus
{
    None, Prepare, Stay, Over
};

/// <summary>
/// 单元体骨骼体组
/// </summary>
public class SkeletonPartGroup
{
    /// <summary>
    /// 部件组的节点
    /// </summary>
    UnitNode _unitNode;
    public UnitNode unitNode
    {
        set
        {
            _unitNode = value;
            
            foreach(SkeletonPartFixture p in _parts.ToArray)
            {
                // Passes the new node on to every existing part.
                p.unitNode = unitNode;
            }
        }

        get
        {
            return _unitNode;
        }
    }

    /// <summary>
    /// 骨骼体动画
    /// </summary>
    public SkeletonAnimation sa;
    
    /// <summary>
    /// 单元体
    /// </summary>
    public Unit unit;
    
    /// <summary>
    /// 名字
    /// </summary>
    public string name = null;
    
    /// <summary>
    /// 身体用户数据
    /// </summary>
    public string forceBodyUserData = null;
    
    /// <summary>
    /// 是否连续
    /// </summary>
    public bool continuous = true;
    
    /// <summary>
    /// 部分列表
    /// </summary>
    ExtendList<SkeletonPartFixture> _parts;

    /// <summary>
    /// 当前延时
    /// </summary>
    float _currentDelay = 0f;
    
    /// <summary>
    /// 延时
    /// </summary>
    float _delay = 0f;
    
    /// <summary>
    /// 准备时间
    /// </summary>
    public float prepareTime = 0f;
    
    /// <summary>
    /// 忽略身体
    /// </summary>
    public bool ignoreBody = false;
    
    /// <summary>
    /// 骨骼体组的状态
    /// </summary>
    SkeletonPartGroupStatus _status;
    public SkeletonPartGroupStatus status
    {
        set
        {
            _status = value;
            // Every status assignment, including assigning the same status again, restarts the
            // timer.
            _currentDelay = 0f;
            
            if(_status == SkeletonPartGroupStatus.Prepare)
            {
                // The wait is copied from prepareTime, so that field must be set before Prepare.
                // If no slot matches, the status stays Prepare; with a prepareTime of 0.5, update
                // retries every 0.5 seconds.
                _delay = prepareTime;
                
                createParts();
                
                if(_parts.Count == 0)
                    return;
                
                // A nested assignment that enters Stay and sets the 0.1-second check interval.
                status = SkeletonPartGroupStatus.Stay;
            }
            else if(_status == SkeletonPartGroupStatus.Stay)
            {
                _delay = 0.1f;
            }
            else if(_status == SkeletonPartGroupStatus.Over)
            {
                deleteParts();
            }
        }

        get
        {
            return _status;
        }
    }
    
    /// <summary>
    /// 构造函数
    /// </summary>
    public SkeletonPartGroup()
    {
        _parts = SingletonData<DataUtils>.Instance.popSaPartFixture();
        forceBodyUserData = null;
    }
    
    /// <summary>
    /// 创建部件
    /// </summary>
    private void createParts()
    {
        // Does nothing without an animation, or when parts already exist. This keeps a repeated
        // Prepare from duplicating fixtures.
        if(sa == null || _parts.Count > 0)
            return;
        
        // Walks the slots in draw order. Only slots that currently show a region attachment and
        // have a tag from getBodyUserData get a fixture.
        foreach(Slot slot in sa.skeleton.DrawOrder)
        {
            if(slot.Attachment != null && slot.Attachment is RegionAttachment)
            {
                string bodyUserData = getBodyUserData(name, slot.Data.Name);
                if(bodyUserData != null)
                {
                    SkeletonPartFixture p = new SkeletonPartFixture();
                    p.continuous = continuous;
                    p.name = name;
                    p.unit = unit;
                    p.unitNode = unitNode;
                    p.slot = slot;
                    p.sa = sa;
                    p.bodyUserData = bodyUserData;
                    p.forceBodyUserData = forceBodyUserData;
                    _parts.Add(p);
                }
            }
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="dt">周期时长</param>
    public void update(float dt)
    {
        if(_status == SkeletonPartGroupStatus.Prepare)
        {
            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                // Assigning Prepare again restarts the timer and retries createParts.
                status = SkeletonPartGroupStatus.Prepare;
            }
        }
        else if(_status == SkeletonPartGroupStatus.Stay)
        {
            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                // After each 0.1 seconds in Stay, the group checks whether every fixture has lost
                // its collider, for example because its attachments changed. If so, it deletes the
                // parts and rebuilds them from the current slots; otherwise it only restarts the
                // timer.
                bool allColliderDone = true;
                
                foreach(SkeletonPartFixture p in _parts.ToArray)
                {
                    if(p.colliderExist)
                    {
                        allColliderDone = false;
                        break;
                    }
                }
                    
                if(allColliderDone)
                {
                    deleteParts();
                    status = SkeletonPartGroupStatus.Prepare;
                }
                else
                {
                    status = SkeletonPartGroupStatus.Stay;
                }
            }
        }

        // Fixtures tick after any status change in the same update. After Over the list is empty,
        // so nothing runs.
        foreach(SkeletonPartFixture p in _parts.ToArray)
        {
            p.updateFixture(dt);
        }

        updateCenter();
    }
    
    /// <summary>
    /// 删除部件
    /// </summary>
    private void deleteParts()
    {
        foreach(SkeletonPartFixture p in _parts.ToArray)
        {
            p.stop();
        }
        _parts.Clear();
    }
    
    /// <summary>
    /// 更新用户的身体
    /// <summary>
    public void updateUserBody(string userData)
    {
        // Sets the tag on existing parts and stores it for the parts that createParts builds
        // later.
        foreach(SkeletonPartFixture p in _parts.ToArray)
        {
            p.forceBodyUserData = userData;
        }

        forceBodyUserData = userData;
    }

    /// <summary>
    /// 获取中心
    /// <summary>
    public Vector3 getCenter()
    {
        return _center;
    }
    
    /// <summary>
    /// 中心
    /// <summary>
    Vector3 _center;
    private void updateCenter()
    {
        // For example, collider centres (10, 0) and (30, 20) average to (20, 10). Added to a body
        // centre of (100, 100), that gives (120, 110). With no colliders, the result is the body
        // centre.
        int count = 0;
        float x = 0f;
        float y = 0f;
        foreach(SkeletonPartFixture p in _parts.ToArray)
        {
            if(p.colliderExist)
            {
                count += 1;
                x += p.centerX;
                y += p.centerY;
            }
        }

        Vector2 bodyCenter = unit.bodyCenter;
        _center = count == 0 ? bodyCenter : new Vector2(bodyCenter.x + x / count, bodyCenter.y + y / count);
    }

    /// <summary>
    /// 停止
    /// <summary>
    public void stop()
    {
        // Over deletes the parts first, and each fixture returns its buffers. Only then are the
        // references cleared and the pooled list returned.
        status = SkeletonPartGroupStatus.Over;
        unit = null;
        unitNode = null;
        sa = null;
        SingletonData<DataUtils>.Instance.pushSaPartFixture(_parts, true);
        _parts = null;
    }
    
    /// <summary>
    /// 获取身体用户的数据
    /// </summary>
    public string getBodyUserData(string baseName, string checkName)
    {
        // 不是身体
        bool isTheBody = checkName.Contains(baseName);
        // The slot name must contain the group's base name, otherwise the slot gets no collider.
        if(!isTheBody)
            return null;

        // 主身体
        bool isTheMainBody = StringConvert.equals(checkName, baseName);
        // An exact name match gives "body", unless ignoreBody is set.
        if(isTheMainBody && !ignoreBody)
            return "body";
        
        // 攻击身体
        string atkBodyName = "atkbox";
        // Only reached when "atkbox" contains the base name, as it does for "box". It gets the
        // attack tag even when ignoreBody is set.
        bool isTheAtkBody = StringConvert.equals(checkName, atkBodyName);
        if(isTheAtkBody)
            return "attackBody";
        
        // 其他身体
        foreach(string unitBodyName in unit.skeletonBodyName)
        {
            // With base name "box" and the unit's body name "box", a slot named "box_arm" gives
            // "bodybox_arm". With ignoreBody set, this returns nothing.
            bool isTheBodyName = checkName.Contains(unitBodyName);
            if(isTheBodyName && !ignoreBody)
            {
                return "body" + checkName;
            }

        }

        return null;
    }
};
