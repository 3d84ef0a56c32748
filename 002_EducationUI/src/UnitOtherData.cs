using UnityEngine;

public class UnitOtherData
{
    // 追逐状态
    public int chaseStatus;
    
    // 交涉次数
    public int counterCount;

    /// <summary>
    /// Restores defaults: chaseStatus becomes IC.NotFound and counterCount becomes 0.
    /// </summary>
    public void reset()
    {
        chaseStatus = IC.NotFound;
        counterCount = 0;
    }
}
