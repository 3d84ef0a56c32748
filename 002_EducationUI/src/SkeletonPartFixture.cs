/*
 * Keeps one polygon collider on a unit in step with one Spine slot's region attachment.
 * updateFixture runs each tick. It drops the collider at once when the slot has no region
 * attachment. Otherwise it acts only every _delay seconds, either moving the existing collider's
 * four points (continuous) or deleting and recreating the collider (non-continuous). The points go
 * from skeleton space through the animation's transform into the unit's local space, and their
 * average is stored in centerX and centerY. stop returns the pooled buffers, so the instance must
 * not be used after it.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// 部件碰撞体
/// </summary>
public class SkeletonPartFixture
{
    /// <summary>
    /// 碰撞体
    /// </summary>
    PolygonCollider2D collider = null;

    /// <summary>
    /// 碰撞体存在
    /// </summary>
    public bool colliderExist = false;
    
    /// <summary>
    /// 物体
    /// </summary>
    public Slot slot;
    
    /// <summary>
    /// 节点
    /// </summary>
    public UnitNode unitNode;

    /// <summary>
    /// 骨骼体动画
    /// </summary>
    public SkeletonAnimation sa;
    
    /// <summary>
    /// 单元体
    /// </summary>
    public Unit unit;
    
    /// <summary>
    /// 名
    /// </summary>
    public string name = null;
    
    /// <summary>
    /// 身体用户数据
    /// </summary>
    public string bodyUserData = null;
    
    /// <summary>
    /// 强制身体用户数据
    /// </summary>
    public string forceBodyUserData = null;

    /// <summary>
    /// 连续的
    /// </summary>
    public bool continuous = true;
    
    /// <summary>
    /// 中心x
    /// </summary>
    public float centerX{ private set; get; }
    
    /// <summary>
    /// 中心y
    /// </summary>
    public float centerY{ private set; get; }
    
    /// <summary>
    /// 当前延时
    /// </summary>
    float _currentDelay = 0f;
    
    /// <summary>
    /// 延时
    /// </summary>
    float _delay = 0f;
    
    /// <summary>
    /// 坐标
    /// </summary>
    float[] _verts;
    
    /// <summary>
    /// 4的矢量
    /// </summary>
    Vector2[] _vectors;
    
    /// <summary>
    /// 构造函数
    /// <summary>
    public SkeletonPartFixture()
    {
        collider = null;
        colliderExist = false;
        
        // The current delay starts equal to the delay, so the first updateFixture call that finds
        // a region attachment acts at once.
        _delay = 0.05f;
        _currentDelay = _delay;
        
        // Both buffers come from a shared pool and go back to it in stop.
        _verts = SingletonData<DataUtils>.Instance.popSkeletonVerts();
        _vectors = SingletonData<DataUtils>.Instance.popSkeletonVertors();
    }
    
    /// <summary>
    /// 创建碰撞体
    /// <summary>
    public void createFixture(string userData)
    {
        // Prevents a second collider for the same slot while one exists.
        if(colliderExist)
            return;
        
        PolygonCollider2DShape shape = new PolygonCollider2DShape();
        // The shape starts empty; the following updateFixtureTransform call gives it its real
        // points.
        collider = unit.createFixture(shape, userData);
        colliderExist = true;
        
        updateFixtureTransform();
    }
    
    /// <summary>
    /// 更新物体的碰撞
    /// <summary>
    public void updateFixtureTransform()
    {
        setColliderPointsLocal(collider);
    }
    
    /// <summary>
    /// 更新碰撞体
    /// <summary>
    public void updateFixture(float dt)
    {
        // 不是有效的区域
        if(slot.Attachment == null || !(slot.Attachment is RegionAttachment))
        {
            // This check runs before the delay, so the collider is removed on the same tick the
            // attachment disappears.
            deleteFixture();
            return;
        }
        
        // At 0.02 per tick, after the first action the timer reaches 0.02, 0.04 and then 0.06, so
        // the collider is updated on every third tick.
        _currentDelay += dt;
        if(_currentDelay < _delay)
            return;
        _currentDelay = 0f;

        // forceBodyUserData wins whenever it is set. In continuous mode, userData is only used
        // when a collider is created, so an existing collider keeps its old tag until it is
        // recreated.
        string userData = bodyUserData;
        if(forceBodyUserData != null)
            userData = forceBodyUserData;
        
        // 连续的
        if(continuous)
        {
            if(colliderExist)
            {
                updateFixtureTransform();
            }
            else
            {
                createFixture(userData);
            }
        }
        // 不连续的
        else
        {
            // Recreating the collider each tick makes any change to userData take effect
            // immediately.
            deleteFixture();
            createFixture(userData);
        }
    }
    
    /// <summary>
    /// 删除碰撞体
    /// <summary>
    public void deleteFixture()
    {
        if(!colliderExist)
            return;
        
        // The unit is told first so it can drop its own record of the collider. Destroy then
        // removes the component at the end of the frame.
        if(unit != null)
            unit.deleteFixture(collider);
        
        GameObject.Destroy(collider);

        collider = null;
        colliderExist = false;
    } 
    
    /// <summary>
    /// 配置碰撞体的本地点
    /// <summary>
    private void setColliderPointsLocal(PolygonCollider2D collider)
    {
        // A region attachment has four corners. ComputeWorldVertices writes them as eight floats,
        // x then y, into the pooled buffer.
        int vertCount = 4;
        Vector2[] vectors = _vectors;
        float[] verts = _verts;
        float localCenterX = 0f;
        float localCenterY = 0f;
        
        ((RegionAttachment)slot.Attachment).ComputeWorldVertices(slot.Bone, verts, 0, 2);
        
        for (int j = 0; j < vertCount; j++)
        {
            // Converts each corner from the animation's local space to world space, and then into
            // the unit's local space, which is the space the collider uses.
            Vector3 v = sa.transform.TransformPoint(verts[j * 2], verts[j * 2 + 1], 0);
            v = unit.gameObject.transform.InverseTransformPoint(v);
            vectors[j] = new Vector2(v.x, v.y);
            localCenterX += v.x;
            localCenterY += v.y;
        }

        // The pooled vector buffer is reused on every update. centerX and centerY are the average
        // of the four corners.
        collider.SetPath(0, vectors);
        centerX = localCenterX / vertCount;
        centerY = localCenterY / vertCount;
    }

    /// <summary>
    /// 停止
    /// <summary>
    public void stop()
    {
        // The collider is deleted while unit is still set, so unit.deleteFixture still runs before
        // the references are cleared.
        deleteFixture();
        unit = null;
        unitNode = null;
        sa = null;
        slot = null;

        SingletonData<DataUtils>.Instance.pushSkeletonVerts(_verts, true);
        _verts = null;

        SingletonData<DataUtils>.Instance.pushSkeletonVertors(_vectors, true);
        _vectors = null;
    }
};
