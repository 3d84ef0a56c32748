/*
 * Holds the account module's saved data, which here is the account-switch record built from the
 * switch settings of AccountConfigRoot. Both reload paths make a fresh AccountSwitchData and store
 * its cache dictionary under "switch". Time ticks reach that record through updateByNtpTime, and
 * addSwitchCount and the two flags pass straight through to it.
 */
using System.Collections.Generic;

/// <summary>
/// 账户数据根
/// </summary>
public class AccountDataRoot : UnitSimpleData<AccountConfigRoot>, IUpdateTimeObject
{
    /// <summary>
    /// 切换
    /// </summary>
    public AccountSwitchData switchData { get; private set; }
    
    /// <summary>
    /// 能不能切换
    /// </summary>
    public bool canSwitch => switchData.canSwitch;
    
    /// <summary>
    /// 是否是最后一次机会
    /// </summary>
    public bool lastSwitchChance => switchData.lastSwitchChance;
    
    public override void initialize()
    {
        base.initialize();
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        
        // A record built from config starts with a count of zero and starts its refresh timer
        // again.
        switchData = new AccountSwitchData();
        switchData.reloadByConfig(config.switchConfig);

        cacheData["switch"] = switchData.toCacheData();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        
        switchData = new AccountSwitchData();
        // Restores the saved count and target time from the "switch" entry, still using the
        // configured limit.
        switchData.reloadByData(parameters.dictionaryValue("switch"), config.switchConfig);
        
        cacheData["switch"] = switchData.toCacheData();
    }

    protected override void updateValue()
    {
        base.updateValue();
        // Ticked each second, so the switch count resets when its refresh time comes.
        Global.Instance.addUpdateTime(this, DataHandler<AccountDataHandler>.Instance);
    }

    public bool updateByNtpTime(int ntpTime)
    {
        return switchData.updateByNtpTime(ntpTime);
    }
    
    public void addSwitchCount()
    {
        switchData.addSwitchCount();
    }
    
    public override Dictionary<string, object> toCacheData()
    {
        // Writes the current count and target time into the switch record's cache before the base
        // class builds this root's cache.
        switchData.toCacheData();
        
        return base.toCacheData();
    }
}
