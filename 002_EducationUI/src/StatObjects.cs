using System.Collections.Generic;
using Firebase.Analytics;

/// <summary>
/// The StatObject of each back end that StatManager names in objKeys. The Applog key has none:
/// the SDK's event log takes no events from the game here.
/// </summary>
public static class StatObjectFactory
{
    public static StatObject Create(string key)
    {
        switch (key)
        {
            case "Appsflyer":
                return new AppsflyerStatObject();
            case "Firebase":
                return new FirebaseStatObject();
            default:
                return null;
        }
    }
}

/// <summary>
/// AppsFlyer gets the ad views, with the CustomInAppEvents keys.
/// </summary>
public class AppsflyerStatObject : StatObject
{
    public override void gt_ad_show(string ad_position_type, string ad_position)
    {
        string adType = ad_position_type == AdsTypeDesc.AdTypeRewardVideo ? CustomInAppEvents.AD_REWARDED_VIDEO : ad_position_type;
        AppsFlyer.trackRichEvent(CustomInAppEvents.AD_VIEW, new Dictionary<string, string>
        {
            { CustomInAppEvents.AD_TYPE, adType },
            { CustomInAppEvents.AD_SCENE, ad_position }
        });
    }
}

/// <summary>
/// Firebase gets the game's gt_* events under their own names, with their arguments.
/// </summary>
public class FirebaseStatObject : StatObject
{
    public override void gt_game_logout(int onlinetime, int logout)
    {
        FirebaseAnalytics.LogEvent("gt_game_logout", new Parameter("onlinetime", onlinetime), new Parameter("logout", logout));
    }

    public override void gt_ad_request(string code_id)
    {
        FirebaseAnalytics.LogEvent("gt_ad_request", new Parameter("code_id", code_id));
    }

    public override void gt_ad_send(string code_id, string ad_code)
    {
        FirebaseAnalytics.LogEvent("gt_ad_send", new Parameter("code_id", code_id), new Parameter("ad_code", ad_code));
    }

    public override void gt_ad_button_click(string ad_position_type, string ad_position)
    {
        FirebaseAnalytics.LogEvent("gt_ad_button_click", new Parameter("ad_position_type", ad_position_type), new Parameter("ad_position", ad_position));
    }

    public override void gt_ad_show(string ad_position_type, string ad_position)
    {
        FirebaseAnalytics.LogEvent("gt_ad_show", new Parameter("ad_position_type", ad_position_type), new Parameter("ad_position", ad_position));
    }

    public override void gt_ad_show_end(string ad_position_type, string ad_position, bool result)
    {
        FirebaseAnalytics.LogEvent("gt_ad_show_end", new Parameter("ad_position_type", ad_position_type), new Parameter("ad_position", ad_position),
            new Parameter("result", result ? EduStatKey.SuccResult : EduStatKey.FailResult));
    }
}
