/*
 * Reads the cap on account switches from the "limit" key of the switch settings.
 */
using System.Collections.Generic;

/// <summary>
/// 切换账号配置项
/// </summary>
public class AccountSwitchConfig : NSConfigObject
{
    /// <summary>
    /// 次数限制
    /// </summary>
    public int limit { get; private set; }
    
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        limit = parameters.intValue("limit");
    }
}
