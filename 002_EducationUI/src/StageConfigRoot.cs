/*
 * Adds maxStage to the stage config root, set to the id of the last entry in configList.
 */
using System.Collections.Generic;

public class StageConfigRoot : SimpleConfigRoot<StageConfig>
{
    public int maxStage { get; private set; }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);
        // An empty list leaves maxStage at 0.
        if (configList.Count > 0)
        {
            maxStage = configList[configList.Count - 1].id;
        }
    }
}
