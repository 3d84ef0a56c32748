/*
 * Reads two config tables through ConfigHandler: the object catalogue from JSON and the reward
 * table from protobuf bytes. Each handler sets its relative file name in OnInit, and its lookups
 * only work after OnLoadConfig has filled its data. ObjectDataHandler keeps the catalogue entries
 * in a list and searches it linearly, by (Type, TypeId) or by Key. CheckEnough turns each item of
 * a cost from CostDataHandler into a catalogue entry and asks ResourceDataHandler about the count,
 * reporting the outcome as a ServerErrorCode.
 */
using System.Collections.Generic;
using UnityEngine;

public enum ServerErrorCode
{
    Success = 0,
    DefaultError,
    ADS_NOT_PLAY,
    RESOURCE_NOT_ENOUGH
}

/// <summary>
/// One entry of the object catalogue (res/config/object.json): a thing the player can own,
/// addressed by (Type, TypeId) or by Key.
/// </summary>
public class ObjectConfig : NSConfigObject
{
    public string Type { get; private set; }
    public int TypeId { get; private set; }
    public string Key { get; private set; }
    public string Name { get; private set; }
    public string Url { get; private set; }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);
        Type = parameters.stringValue("type");
        TypeId = parameters.intValue("typeId");
        Key = parameters.stringValue("key");
        Name = parameters.stringValue("name");
        Url = parameters.stringValue("url", string.Empty);
    }
}

public sealed class ObjectDataHandler : ConfigHandler<ObjectDataHandler>
{
    /// <summary>
    /// Starts empty, so a lookup before the config loads returns null instead of throwing.
    /// </summary>
    private List<ObjectConfig> _configs = new List<ObjectConfig>();

    protected override void OnInit()
    {
        _configRelativeURL = "object.json";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        _configs = DictionaryConvert.getValuesList(_config.objectDictValueByDict<ObjectConfig>("config"));
    }

    public ObjectConfig GetObjectConfig(string type, int typeId)
    {
        // Find returns the first match or null, so with duplicate pairs the earlier entry wins.
        return _configs.Find(c => c.Type == type && c.TypeId == typeId);
    }

    public ObjectConfig GetObjectConfig(string key)
    {
        return _configs.Find(c => c.Key == key);
    }

    /// <summary>
    /// Whether the player holds every resource of the cost.
    /// </summary>
    public ServerErrorCode CheckEnough(int costId)
    {
        // An empty cost list returns Success. Otherwise the first failing item decides the result.
        // A key missing from the catalogue, or one whose type is not "resource", gives
        // DefaultError before any count is checked.
        foreach (ObjectKeyCount item in ConfigHandler<CostDataHandler>.Instance.GetCostList(costId))
        {
            ObjectConfig config = GetObjectConfig(item.Key);
            if (config == null || config.Type != "resource")
            {
                return ServerErrorCode.DefaultError;
            }
            if (!DataHandler<ResourceDataHandler>.Instance.checkEnough(config.TypeId, item.Count))
            {
                return ServerErrorCode.RESOURCE_NOT_ENOUGH;
            }
        }
        return ServerErrorCode.Success;
    }
}

/// <summary>
/// Reward table: reward.bytes, a protobuf RewardConfigRoot.
/// </summary>
public sealed class RewardDataHandler : ConfigHandler<RewardDataHandler>
{
    private RewardConfigRoot _configRoot;

    protected override void OnInit()
    {
        isProtobuf = true;
        _configRelativeURL = "reward.bytes";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        // The base handler runs first, then the raw asset bytes are parsed as a RewardConfigRoot.
        _configRoot = RewardConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    public RewardConfig GetRewardConfig(int rewardId)
    {
        return _configRoot.Config[rewardId];
    }

    public ObjectKeyCount GetFirstReward(int rewardId)
    {
        return GetRewardConfig(rewardId).FirstReward;
    }

    public List<ObjectKeyCount> GetRewardList(int rewardId)
    {
        return RepeatedFieldConvert.toList(GetRewardConfig(rewardId).List);
    }
}
