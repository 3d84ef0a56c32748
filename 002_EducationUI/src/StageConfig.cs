/*
 * Reads a stage's name, max, energy, comingSoon flag and description. It also reads two id-keyed
 * sub-config tables: entries under "creatConfig" as CityCreatConfig and building placements under
 * "building" as BuildingCreatConfig.
 */
using System.Collections.Generic;

public class StageConfig : NSConfigObject
{
    #region
    public string name { get; private set; }
    public int max { get; private set; }
    public int energy { get; private set; }
    public bool comingSoon { get; private set; }
    public string desc { get; private set; }
    public Dictionary<int, CityCreatConfig> creatConfigs { get; private set; }
    public Dictionary<int, BuildingCreatConfig> buildings { get; private set; }
    #endregion

    #region 操作
    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        name = parameters.stringValue("name");
        max = parameters.intValue("max");
        energy = parameters.intValue("energy");
        comingSoon = parameters.boolValue("comingSoon");
        desc = parameters.stringValue("desc");
        creatConfigs = parameters.objectDictValueByDict<CityCreatConfig>("creatConfig");
        buildings = parameters.objectDictValueByDict<BuildingCreatConfig>("building");
    }
    #endregion
}
