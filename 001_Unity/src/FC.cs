using UnityEngine;

/// <summary>
/// Float constants.
/// </summary>
public static class FC
{
    public const float PI_2 = Mathf.PI / 2;
}
