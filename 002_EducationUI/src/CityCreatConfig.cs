/*
 * Reads one creation entry from a config dictionary: a human id, a count, an integer area list, a
 * position built from the float posX and posY values, and a canMove flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityCreatConfig : NSConfigObject
{
    public int humanId { get; private set; }
    public int count { get; private set; }
    public List<int> area { get; private set; }
    public Vector2 pos { get; private set; }
    public bool canMove { get; private set; }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        humanId = parameters.intValue("humanId");
        count = parameters.intValue("count");
        area = parameters.intListValue("area");
        pos = new Vector2(parameters.floatValue("posX"), parameters.floatValue("posY"));
        // canMove is true when the key is absent, unlike the other fields, which have no explicit
        // default.
        canMove = parameters.boolValue("canMove", true);
    }

    
}
