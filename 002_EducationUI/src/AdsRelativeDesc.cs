using System.Collections.Generic;

/// <summary>
/// 公共描述
/// </summary>
public class AdsTypeDesc
{
    // 激励视频
    public const string AdTypeRewardVideo = "激励视频";
    
    // 插屏
    public const string AdTypeInterstitial = "插屏";
}

/// <summary>
/// 广告位
/// </summary>
public class AdsPosition
{
    // 抽奖
    public const string AdPositionType1 = "抽奖";
    
    // 复活
    public const string AdPositionType2 = "复活";
    
    // 多倍奖励
    public const string AdPositionType3 = "多倍奖励";
    
    // 体力获取
    public const string AdPositionType4 = "体力获取";
    
    // 解锁物品
    public const string AdPositionType5 = "解锁物品";
    
    // 解锁关卡
    public const string AdPositionType6 = "解锁关卡";
    
    // 加速
    public const string AdPositionType7 = "加速";
    
    // 升级物品
    public const string AdPositionType8 = "升级物品";
    
    // 跳过
    public const string AdPositionType9 = "跳过";
    
    // 保留进度
    public const string AdPositionType10 = "保留进度";
    
    // 每日任务
    public const string AdPositionType11 = "每日任务";
    
    // 场景广告位
    public static Dictionary<string, string> scenePositions = new Dictionary<string, string>()
    {
        { "免费能量", AdPositionType4 }
    };
}
