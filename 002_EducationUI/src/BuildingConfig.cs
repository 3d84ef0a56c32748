/*
 * Reads one building's settings from a parameter dictionary: the animation name and four extents
 * around the building, one for each direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingConfig : NSConfigObject
{
    /// <summary>
    /// 所用动画
    /// </summary>
    public string anime { get; private set; }

    /// <summary>
    /// The right, left, up and down extents are each read from a key of the same name.
    /// </summary>
    public int sizeXPositive { get; private set; } //右
    public int sizeXNegative { get; private set; } //左
    public int sizeYPositive { get; private set; } //上
    public int sizeYNegative { get; private set; } //下

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        anime = parameters.stringValue("anime");
        sizeXNegative = parameters.intValue("sizeXNegative");
        sizeXPositive = parameters.intValue("sizeXPositive");
        sizeYPositive = parameters.intValue("sizeYPositive");
        sizeYNegative = parameters.intValue("sizeYNegative");
    }
}
