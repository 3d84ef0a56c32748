using UnityEngine;

/// <summary>
/// 单元体的单元体
/// </summary>
public class UnitObject
{
    /// <summary>
    /// 单元体
    /// </summary>
    public Unit unit;
    
    /// <summary>
    /// 开始
    /// </summary>
    public virtual void start()
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="dt">周期时长</param>
    public virtual void update(float dt)
    {
    }

    /// <summary>
    /// 结束
    /// </summary>
    public virtual void stop()
    {
    }
};
