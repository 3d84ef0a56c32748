/*
 * Reads one building placement from a config dictionary: a building id, a count and an integer
 * position. A missing count falls back to IC.NotFound, and the other keys use intValue's own
 * default.
 */
using System.Collections.Generic;

public class BuildingCreatConfig : NSConfigObject
{
    public int buildingId { get; private set; }
    public int count { get; private set; }
    public int posX { get; private set; }
    public int posY { get; private set; }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        buildingId = parameters.intValue("buildingId");
        count = parameters.intValue("count", IC.NotFound);
        posX = parameters.intValue("posX");
        posY = parameters.intValue("posY");

    }

}
