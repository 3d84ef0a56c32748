/*
 * Names for in-app analytics: event names such as button click, alive time, level reached, screen,
 * ad and popup views, plus parameter keys for button name, time, event id, screen name, ad type
 * and scene. Most use an "af_" prefix; screen_view and screen_name don't. The last three are
 * values for rewarded video, the USD currency and the Facebook social type.
 */
using UnityEngine;

public class CustomInAppEvents
{
    public const string CLICK_BUTTON = "af_click_button";
    
    public const string ALIVE_TIME = "af_alive_time";

    public const string EVENT_LEVEL_ACHIEVED = "af_event_level_achieved";
    public const string SCREEN_VIEW = "screen_view";
    public const string AD_VIEW = "af_ad_view";
    public const string POPUP = "af_popup";
    public const string SUBSCRIBE = "af_subscribe";
    public const string BINDING = "af_binding";
    public const string BUTTON_NAME = "af_button_name";
    public const string TIME = "af_time";
    public const string EVENT_ID = "af_event_id";
    public const string SCREEN_NAME = "screen_name";
    public const string AD_TYPE = "af_adrev_ad_type";
    public const string AD_SCENE = "af_ad_scene";
    public const string VIEW = "af_view";
    public const string IS_FREE_TRIAL = "af_is_free_trial";
    public const string SOCIAL_TYPE = "af_social_type";
    
    // 激励视频 rewarded_video
    public const string AD_REWARDED_VIDEO = "rewarded_video";
    
    // 货币类型
    public const string AD_USD = "USD";
    
    // social_type
    public const string SOCIAL_FACEBOOK = "facebook";
}
