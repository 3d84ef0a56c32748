/*
 * Base class for one analytics back end that StatManager creates and forwards to. Every hook is
 * virtual and, except the last two, empty, so a subclass overrides only the events it records and
 * the rest are silently dropped. The last two call AppsFlyer and Firebase directly, and
 * StatManager does not forward to them.
 */
using System.Collections.Generic;

public class StatObject
{
    /// <summary>
    /// StatManager calls this once per object before adding it to its dictionary, so setup done
    /// here completes before any gt_ call reaches the object.
    /// </summary>
    public virtual void onInit()
    {

    }
    public virtual void gt_game_init(int initid,string initname,int initresult)
    {
        
    }
    
    public virtual void gt_game_login(int login)
    {

    }

    public virtual void gt_game_logout(int onlinetime, int logout)
    {

    }

    //客户端广告请求统计
    public virtual void gt_ad_request(string code_id)
    {

    }

    //客户端广告请求下发统计
    public virtual void gt_ad_send(string code_id,string ad_code)
    {

    }

    //按钮显示统计
    public virtual void gt_ad_button_show(string ad_position_type,string ad_position)
    {

    }

    //按钮点击统计
    public virtual void gt_ad_button_click(string ad_position_type, string ad_position)
    {

    }

    //客户端广告播出统计
    public virtual void gt_ad_show(string ad_position_type, string ad_position)
    {

    }

    //客户端广告播出结束统计
    public virtual void gt_ad_show_end(string ad_position_type, string ad_position, bool result)
    {

    }

    #region 非外部统计
    /// <summary>
    /// Argument order is after-level then before-level, the reverse of gt_skill_levelup, which
    /// takes bef then af.
    /// </summary>
    public virtual void gt_levelup(int aflevel,int beflevel)
    {

    }
    public virtual void gt_guide(int guide_id, string guide_name)
    {

    }
    public virtual void gt_battle_equip(string battletype,int mapchapter,int mapid,int battlepoint)
    {

    }
    public virtual void gt_battle_map(string battletype,int mapchapter, int mapid, int battleresult,int passed,int life, string roleid, int battlepoint, int costtime)
    {

    }
    public virtual void gt_battle_choose(string battletype, int mapchapter, int mapid, int battlepoint, int finalchoose, int chooseid1, int chooseid2, int chooseid3)
    {

    }
    
    public virtual void gt_moneyflow(int moneytype, string moneyname, int addorreduce, int mchange, int moneyleft, string reason)
    {

    }
    public virtual void gt_itemflow(int itemtype,int itemid, string itemname, int addorreduce, int ichange, int itemleft, string reason)
    {

    }
    public virtual void gt_skill_levelup(string skilltype,int skillid, string skillname, int bef, int af, float befbattlepoint, float afbattlepoint, string reason)
    {

    }
    public virtual void gt_task(string tasktype,string taskid,string taskname,string taskdesc,int taskresult)
    {

    }
    public virtual void statAliveTime(string userId, float time)
    {
        // The base body logs the event to AppsFlyer and Firebase itself; an override that does not
        // call base drops both.
        string eventName = "af_alive_time";
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_customer_user_id", userId);
        eventValues.Add("af_time", time.ToString());
        AppsFlyer.trackRichEvent(eventName, eventValues);
        Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName,
    new Firebase.Analytics.Parameter("af_customer_user_id", userId),
    new Firebase.Analytics.Parameter("af_time", time));
    }

    public virtual void statRetentionEvent(string userId)
    {
        // Both services receive the same userId, so later events in each are tied to that
        // identifier.
        AppsFlyer.setCustomerUserID(userId);
        Firebase.Analytics.FirebaseAnalytics.SetUserId(userId);
    }
    #endregion
}
