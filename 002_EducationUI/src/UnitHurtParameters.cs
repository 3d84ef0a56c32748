/*
 * Holds a hit direction and the source unit's group for a hurt call.
 */
using UnityEngine;

public class UnitHurtParameters
{
    public Vector2 direction;
    public int sourceUnitGroup;
}
