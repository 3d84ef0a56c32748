using UnityEngine;

public static class Vector2Convert
{
    /// <summary>
    /// The direction of to - from, in radians from the +x axis.
    /// </summary>
    public static float radian(this Vector2 from, Vector2 to) {
        return Mathf.Atan2(to.y - from.y, to.x - from.x);
    }
}
