/*
 * Builds one StatObject per back-end key at Awake and keeps them in a dictionary. Each gt_
 * tracking call is forwarded unchanged to all of them, and a back end that does not override a
 * hook gets the empty base method. It also times the session: lastOpenTime is set whenever the app
 * regains focus, and on quit the time since then is reported as a logout. statAliveTime bypasses
 * the registered objects and calls AppsFlyer and Firebase directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fans each tracking call out to every StatObject registered in _statObjs.
/// </summary>
public class StatManager : Singleton<StatManager>
{
    //最后一次打开游戏的时间
    private float lastOpenTime;

    //统计对象列表
    private Dictionary<string, StatObject> _statObjs;
    /// <summary>
    /// These keys are passed to StatObjectFactory.Create in Awake. A subclass can override this
    /// property to change which back ends are created, since Awake reads it through the virtual
    /// getter.
    /// </summary>
    protected virtual string[] objKeys { get; } = new string[] { "Applog", "Appsflyer", "Firebase" };

    protected override void Awake()
    {
        // Every gt_ method enumerates _statObjs, so none may be called before Awake has created
        // it.
        base.Awake();

        // Starting at zero means that if focus is never gained, the quit report counts from app
        // startup.
        lastOpenTime = 0;
        _statObjs = new Dictionary<string, StatObject>();

        //各个统计初始化，支付你可以加入平台统计初始化
        foreach (string key in objKeys)
        {
            // A key whose back end has no StatObject registers nothing.
            StatObject statObj = StatObjectFactory.Create(key);
            if (statObj != null)
            {
                // onInit runs before the object is stored, so it receives no forwarded calls until
                // initialised. A repeated key would replace the earlier entry.
                statObj.onInit();
                _statObjs[key] = statObj;
            }
        }
    }

    protected void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log(string.Format("OnApplicationFocus:focusStatus.{0}", focusStatus));
        // Losing focus leaves lastOpenTime unchanged, so background time after the last focus gain
        // still counts toward online time.
        if (focusStatus == true)
        {
            lastOpenTime = Time.realtimeSinceStartup;
        }
    }

    //游戏退出
    protected override void OnApplicationQuit()
    {
        // Example: focus gained at 120.5 s and quit at 300.0 s gives 179.5, which the int cast
        // truncates to 179 seconds.
        float onlinetime = Time.realtimeSinceStartup - lastOpenTime;
        Singleton<StatManager>.Instance.gt_game_logout((int)onlinetime, LogoutMethod.Kill);
        base.OnApplicationQuit();
    }

    //游戏初始化统计
    public void gt_game_init(int initid, string initname, int initresult)
    {
        // Dictionary enumeration order is not guaranteed, so back ends must not depend on being
        // called in objKeys order.
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_game_init(initid, initname, initresult);
        }
    }

    //游戏内登录点登录统计
    public void gt_game_login(int login)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_game_login(login);
        }
    }

    //游戏内退出点登录统计
    public void gt_game_logout(int onlinetime, int logout)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_game_logout(onlinetime, logout);
        }
    }

    //广告请求统计
    public void gt_ad_request(string code_id)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_ad_request(code_id);
        }
    }

    //广告请求下发统计
    public void gt_ad_send(string code_id, string ad_code)
    {
        // LGRewardVideoAdCallback reports the SDK error code here on failure and a fixed literal
        // code on load success.
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_ad_send(code_id, ad_code);
        }
    }

    //广告按钮显示统计
    public void gt_ad_button_show(string ad_position_type, string ad_position)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_ad_button_show(ad_position_type, ad_position);
        }
    }

    //广告按钮点击统计
    public void gt_ad_button_click(string ad_position_type, string ad_position)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_ad_button_click(ad_position_type, ad_position);
        }
    }

    //广告播出统计
    public void gt_ad_show(string ad_position_type, string ad_position)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_ad_show(ad_position_type, ad_position);
        }
    }

    //广告播出结束统计
    public void gt_ad_show_end(string ad_position_type, string ad_position, bool result)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_ad_show_end(ad_position_type, ad_position, result);
        }
    }

#region 非SDK调用统计
#region 非必要统计
    //冲级统计
    public void gt_levelup(int aflevel, int beflevel)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_levelup(aflevel, beflevel);
        }
    }
    //引导统计
    public void gt_guide(int guide_id, string guide_name)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_guide(guide_id, guide_name);
        }
    }
    #endregion
#region 重要统计
    //装备战力统计
    public void gt_battle_equip(string battletype, int mapchapter, int mapid, int battlepoint)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_battle_equip(battletype, mapchapter, mapid, battlepoint);
        }
    }
    //关卡战力统计
    public void gt_battle_map(string battletype, int mapchapter, int mapid, int battleresult, int passed, int life, string roleid, int battlepoint, int costtime)
    {
        // All nine values pass through unchanged and nothing here checks their ranges, so each
        // back end sees exactly what the caller supplied.
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_battle_map(battletype, mapchapter, mapid, battleresult, passed, life, roleid, battlepoint, costtime);
        }
    }
    //选择战力统计
    public void gt_battle_choose(string battletype, int mapchapter, int mapid, int battlepoint, int finalchoose, int chooseid1, int chooseid2, int chooseid3)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_battle_choose(battletype, mapchapter, mapid, battlepoint, finalchoose, chooseid1, chooseid2, chooseid3);
        }
    }
    
    //货币流向统计
    public void gt_moneyflow(int moneytype, string moneyname, int addorreduce, int mchange, int moneyleft, string reason)
    {
        // All six values are forwarded as given; StatManager keeps no running balance, so
        // moneyleft must be computed by the caller.
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_moneyflow(moneytype, moneyname, addorreduce, mchange, moneyleft, reason);
        }
    }
    //道具流向统计
    public void gt_itemflow(int itemtype, int itemid, string itemname, int addorreduce, int ichange, int itemleft, string reason)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_itemflow(itemtype, itemid, itemname, addorreduce, ichange, itemleft, reason);
        }
    }
    //技能升级统计
    public void gt_skill_levelup(string skilltype, int skillid, string skillname, int bef, int af, float befbattlepoint, float afbattlepoint, string reason)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_skill_levelup(skilltype, skillid, skillname, bef, af, befbattlepoint, afbattlepoint, reason);
        }
    }
    //任务统计
    public void gt_task(string tasktype, string taskid, string taskname, string taskdesc, int taskresult)
    {
        foreach (KeyValuePair<string, StatObject> kv in _statObjs)
        {
            kv.Value.gt_task(tasktype, taskid, taskname, taskdesc, taskresult);
        }
    }
#endregion

    /// <summary>
    /// Unlike the gt_ methods, this sends af_alive_time straight to AppsFlyer and Firebase
    /// regardless of which StatObjects were created.
    /// </summary>
    public void statAliveTime(string userId,float time)
    {
        string eventName = "af_alive_time";
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_customer_user_id", userId);
        // AppsFlyer receives the time as a string formatted with the current culture, while
        // Firebase gets the float itself, so the two records can differ in format.
        eventValues.Add("af_time", time.ToString());
        AppsFlyer.trackRichEvent(eventName, eventValues);
        Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName,
    new Firebase.Analytics.Parameter("af_customer_user_id", userId),
    new Firebase.Analytics.Parameter("af_time", time));
    }
#endregion
}
