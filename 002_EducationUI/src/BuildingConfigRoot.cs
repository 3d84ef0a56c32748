/*
 * Builds the table of building settings, keyed by int, from the "config" entry, turning each value
 * into a BuildingConfig.
 */
using System.Collections.Generic;

public class BuildingConfigRoot : NSConfigObject
{
    public Dictionary<int, BuildingConfig> buildingConfigs { get; private set; }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        buildingConfigs = parameters.objectDictValueByDict<BuildingConfig>("config");
    }
}
