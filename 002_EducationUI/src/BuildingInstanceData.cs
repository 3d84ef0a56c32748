/*
 * Pairs a building's config with its 2D position for one placed instance.
 */
using FairyGUI;
using UnityEngine;

public class BuildingInstanceData
{
    public BuildingConfig buildingConfig;
    public Vector2 pos;
}
