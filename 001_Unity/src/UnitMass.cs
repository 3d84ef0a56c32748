/*
 * Physics mass values per unit kind; Building is 100 times the others.
 */
using UnityEngine;

public static class UnitMass
{
    public static float Unit = 1.0f;
    public static float Hero = 1.0f;
    public static float Building = 100.0f;
    public static float Human = 1.0f;
}
