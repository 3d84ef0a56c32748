using System.Collections.Generic;

public class ResourceDataHandler : SimpleDataHandler<ResourceConfigRoot, ResourceDataRoot, ResourceDataHandler>
{
    public override string module => EduModule.Resource;

    public ResourceData GetCacheData(int id)
    {
        return dataRoot.datas.objectValue(id);
    }

    public bool checkEnough(int id, double cost)
    {
        return getLackCount(id, cost) <= 0;
    }

    /// <summary>
    /// How much is missing; all of it for a resource the player has no entry for.
    /// </summary>
    public double getLackCount(int id, double cost)
    {
        ResourceData data = GetCacheData(id);
        return data == null ? cost : data.getLackCount(cost);
    }
}

public class StageDataHandler : SimpleDataHandler<StageConfigRoot, StageDataRoot, StageDataHandler>
{
    public override string module => EduModule.Stage;
}

public class UnlockSystemDataHandler : SimpleDataHandler<UnlockSystemConfigRoot, UnlockSystemDataRoot, UnlockSystemDataHandler>
{
    public override string module => EduModule.UnlockSystem;
}

public class EnergyDataHandler : SimpleDataHandler<EnergyConfigRoot, EnergyDataRoot, EnergyDataHandler>
{
    public override string module => EduModule.Energy;
}

public class HumanDataHandler : SimpleDataHandler<HumanConfigRoot, HumanDataRoot, HumanDataHandler>
{
    public override string module => EduModule.Human;
}

/// <summary>
/// The humans of the battle, keyed by id (res/config/human.json, "config").
/// </summary>
public class HumanConfigRoot : NSConfigObject
{
    public Dictionary<int, HumanConfig> humanConfigs { get; private set; }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);
        humanConfigs = parameters.objectDictValueByDict<HumanConfig>("config");
    }
}

/// <summary>
/// One kind of human: its skeleton, its state classes and the one it wakes in, the extra states a
/// photo may lead to, and the captions a photo of it can give.
/// </summary>
public class HumanConfig : NSConfigObject
{
    public class StateConfig
    {
        public string awake;
    }

    public class BaseConfig
    {
        public string anime;
    }

    public List<string> stateTypes { get; private set; }
    public StateConfig stateConfig { get; private set; }
    public BaseConfig baseConfig { get; private set; }
    public List<string> photoStateTypes { get; private set; }
    public List<string> photoOverStateTypes { get; private set; }
    public List<string> photoResult { get; private set; }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);
        stateTypes = stringList(parameters, "stateTypes");
        stateConfig = new StateConfig { awake = parameters.dictionaryValue("stateConfig").stringValue("awake") };
        baseConfig = new BaseConfig { anime = parameters.dictionaryValue("baseConfig").stringValue("anime") };
        photoStateTypes = stringList(parameters, "photoStateTypes");
        photoOverStateTypes = stringList(parameters, "photoOverStateTypes");
        photoResult = stringList(parameters, "photoResult");
    }

    private static List<string> stringList(Dictionary<string, object> parameters, string key)
    {
        return parameters.listValue(key).ConvertAll(ObjectConvert.toString);
    }
}

/// <summary>
/// The player keeps nothing per human yet.
/// </summary>
public class HumanDataRoot : UnitSimpleData<HumanConfigRoot>
{
}

/// <summary>
/// Shop purchases. adsRemoved is set only by a paid "remove ads" purchase, so it stays false.
/// </summary>
public sealed class ShopDataHandler : DataHandler<ShopDataHandler>
{
    public bool adsRemoved
    {
        get { return ObjectConvert.toBool(GetUserData("adsRemoved")); }
    }

    protected override void OnInit()
    {
        _tableName = "shop";
    }
}

/// <summary>
/// The new-player guide. The game ships no guide steps, so no guide runs.
/// </summary>
public sealed class GuideDataHandler : DataHandler<GuideDataHandler>
{
    public bool IsGuiding { get; private set; }

    protected override void OnInit()
    {
        _tableName = EduModule.Guide;
    }

    public void UpdateGuideStepStatus()
    {
    }
}
