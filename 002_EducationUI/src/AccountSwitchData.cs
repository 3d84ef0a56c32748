/*
 * Counts account switches against the configured limit and resets the count when its refresh timer
 * fires. Switching is allowed while the count is below the limit, or once NTP time is valid and
 * has reached the timer's target time. count and targetTime are saved and restored through the
 * cache, and changeCountEvent fires on every change to the count.
 */
using System.Collections.Generic;

/// <summary>
/// 切换账号数据项
/// </summary>
public class AccountSwitchData : UnitSimpleData<AccountSwitchConfig>
{
    public UpdateTimeObject refreshTimeObject
    {
        get;
        private set;
    }
    
    /// <summary>
    /// 已切换账号次数
    /// </summary>
    public int count { get; private set; }
    
    /// <summary>
    /// With targetTime 1000, time 999 gives false and 1000 gives true; it is false whenever NTP
    /// time is not effective.
    /// </summary>
    public bool canRefresh => NTPManger.Instance.isEffective && !(refreshTimeObject.targetTime > NTPManger.Instance.time);
    public bool canSwitch => count < config.limit || canRefresh;
    /// <summary>
    /// True only when exactly one switch is left, for example count 2 with limit 3.
    /// </summary>
    public bool lastSwitchChance => count == config.limit - 1;
    
    public override void initialize()
    {
        base.initialize();

        refreshTimeObject = new UpdateTimeObject();
        refreshTimeObject.name = "accountTimeObject";
        refreshTimeObject.startEvent += startEvent;
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        
        count = 0;
        refreshTimeObject.start(true);
    }
    
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        count = parameters.intValue("count");
        refreshTimeObject.targetTime = parameters.intValue("targetTime");
    }

    public void startEvent()
    {
        count = 0;

        // 发送红点
        changeCountEvent?.Invoke();
    }

    /// <summary>
    /// 添加切换账号次数
    /// </summary>
    public void addSwitchCount()
    {
        count++;
        changeCountEvent?.Invoke();
    }
    
    public bool updateByNtpTime(int ntpTime)
    {
        return refreshTimeObject.updateByNtpTime(ntpTime);
    }
    
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["count"] = count;
        cacheData["targetTime"] = refreshTimeObject.targetTime;
        
        return base.toCacheData();
    }
    
    public event System.Action changeCountEvent;
}
