/*
 * Records account switches in the saved data and reinitialises the account config from a parameter
 * dictionary, ignoring null.
 */
using System.Collections.Generic;

public class AccountDataHandler : SimpleDataHandler<AccountConfigRoot,AccountDataRoot, AccountDataHandler> {
    public override string module { get { return "account"; } }

    //切换帐号次数
    public void addSwitchCount()
    {
        dataRoot.addSwitchCount();
        SaveCacheData();
    }

    public void updateByConfig(Dictionary<string,object> parameters)
    {
        if(parameters == null)
        {
            return;
        }
        configRoot.initialize(parameters);
    }
}
