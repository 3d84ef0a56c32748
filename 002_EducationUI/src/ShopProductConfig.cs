/*
 * Holds one shop product read from a config dictionary. ReloadConfig must run before the other
 * members are used, since it creates LevelRewards. The reward comes either from a fixed RewardId
 * or from a per-level table keyed by the user's current level. The cost check is passed to
 * ObjectDataHandler with CostId.
 */
using System.Collections.Generic;

public class ShopProductConfig
{
    public Dictionary<string, object> Config { get; private set; }
    public int ProductId { get; private set; }
    public string Type { get; private set; }
    public int Order { get; private set; }
    public bool Visible { get; private set; }
    public int CostId { get; private set; }
    public int RewardId { get; private set; }
    public string Title { get; private set; }
    public string Desc { get; private set; }
    public float Price { get; private set; }
    public string Url { get; private set; }
    public string ProductIdentifier { get; private set; }
    public float Bonus { get; private set; }
    public bool IsHot { get; private set; }
    public int LimitCount { get; private set; }

    public Dictionary<int, ShopLevelRewardConfig> LevelRewards { get; private set; }
    /// <summary>
    /// Evaluated on every read, so it reflects current holdings rather than a stored result.
    /// </summary>
    public ServerErrorCode CheckResourceEnough => ConfigHandler<ObjectDataHandler>.Instance.CheckEnough(CostId);

    public int LevelRewardId
    {
        get
        {
            // A nonzero fixed RewardId wins. Otherwise, for example, user level 5 with
            // LevelRewards {5: 42} gives 42, and a level with no entry gives 0.
            if (RewardId != 0)
            {
                return RewardId;
            }
            var levelReward = GetLevelReward(DataHandler<UserDataHandler>.Instance.dataRoot.userLevel);
            return ObjectConvert.isNull(levelReward) ? 0 : levelReward.RewardId;
        }
    }
    public ObjectKeyCount RewardKeyCount
    {
        get
        {
            // Looks up the first reward of the stored RewardId, without the level fallback that
            // LevelRewardId applies.
            return ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(RewardId);
        }
    }
    
    public ShopLevelRewardConfig GetLevelReward(int level)
    {
        return LevelRewards.objectValue(level, null);
    }
    
    public void ReloadConfig(Dictionary<string, object> config)
    {
        Config = config;
        ProductId = Config.intValue("productId");
        Type = Config.stringValue("type");
        Order = Config.intValue("order");
        Visible = Config.boolValue("visible");
        CostId = Config.intValue("costId");
        RewardId = Config.intValue("rewardId");
        Title = Config.stringValue("title");
        Desc = Config.stringValue("desc");
        Price = Config.floatValue("price");
        Url = Config.stringValue("url");
        Bonus = Config.floatValue("bonus");
        IsHot = Config.boolValue("isHot");
        LimitCount = Config.intValue("limitCount");
        ProductIdentifier = Config.stringValue("productIdentifier");
        // Rebuilt on every call, so entries from an earlier config do not remain. Keys become int
        // levels and values become reward ids, and Dictionary.Add throws if two keys convert to
        // the same level.
        LevelRewards = new Dictionary<int, ShopLevelRewardConfig>();
        var levelRewards = Config.dictionaryValue("levelRewards");
        if (!levelRewards.isEmpty())
        {
            foreach (var item in levelRewards)
            {
                var levelReward = new ShopLevelRewardConfig();
                levelReward.Level = ObjectConvert.toInt(item.Key);
                levelReward.RewardId = ObjectConvert.toInt(item.Value);
                LevelRewards.Add(levelReward.Level, levelReward);
            }
        }
    }
    
}
