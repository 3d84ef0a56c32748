using System.Collections.Generic;

public class AccountConfigRoot : NSConfigObject
{
    public AccountSwitchConfig switchConfig { get; private set; }
    
    public override void initialize(Dictionary<string, object> parameters)
    {
        // 工程没有想好，配置有没有必要继续分层处理
        base.initialize(parameters);

        // The switch config is kept and read again, so switch data already made from it sees the
        // new values. Switch settings live under the "switch" key.
        switchConfig = switchConfig ?? new AccountSwitchConfig();
        switchConfig.initialize(parameters.dictionaryValue("switch"));
    }
}
