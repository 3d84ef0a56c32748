/*
 * Stores the platform account linked to a player: id, name, type, subtype and a derived local
 * avatar path. It is loaded from a saved dictionary, changed by updateAccount and written back by
 * toCacheData under the same keys. hasBind is true whenever accountId is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class UserBindConfig : UnitConfig
{
}

public class UserBindType
{
    public const string Facebook = "facebook";
    public const string Douyin = "openid";
}

public class UserBindData : UnitSimpleData<UserBindConfig>
{

    public string accountId { get; private set; }//账号ID
    public string accountName { get; private set; }//账号名称
    public string accountType { get; private set; }//账号类型
    public int accountSubType { get; private set; }//账号绑定类型 0 游客绑定 1 实名绑定
    public string avatarPath { get; private set; }//头像路径
    public bool hasBind { get { return !string.IsNullOrEmpty(accountId); } }
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        accountId = DictionaryConvert.stringValue(parameters, "accountId", string.Empty);
        accountType = DictionaryConvert.stringValue(parameters, "accountType", string.Empty);
        accountName = DictionaryConvert.stringValue(parameters, "accountName", string.Empty);
        accountSubType = DictionaryConvert.intValue(parameters, "accountSubType");
        // The avatar path is derived only when both type and id are non-empty and otherwise stays
        // null; updateAccount applies the same rule.
        avatarPath = null;
        if (!string.IsNullOrEmpty(accountType) && !string.IsNullOrEmpty(accountId))
        {
            avatarPath = Global.Instance.GetPlatformAvatarPath(accountType, accountId);
        }
    }

    //更新绑定账号
    public void updateAccount(string accountId, string accountName,string accountType, int accountSubType = 0)
    {
        // Passing an empty accountId makes hasBind false, since hasBind checks only that field.
        this.accountId = accountId;
        this.accountName = accountName;
        this.accountType = accountType;
        this.accountSubType = accountSubType;
        avatarPath = string.IsNullOrEmpty(accountType) || string.IsNullOrEmpty(accountId) ? null : Global.Instance.GetPlatformAvatarPath(accountType, accountId);
    }

    // toCacheData
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["accountId"] = accountId;
        cacheData["accountType"] = accountType;
        cacheData["accountName"] = accountName;
        // avatarPath is not written; it is recomputed from type and id on each load.
        cacheData["accountSubType"] = accountSubType;
        return base.toCacheData();
    }
}
