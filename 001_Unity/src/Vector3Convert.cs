using UnityEngine;

public static class Vector3Convert
{
    /// <summary>
    /// The angle in radians between the reference direction (refX, refY) and point - center,
    /// between 0 and PI.
    /// </summary>
    public static float radian(this Vector3 center, float refX, float refY, Vector3 point) {
        return Vector2.Angle(new Vector2(refX, refY), point - center) * Mathf.Deg2Rad;
    }

    /// <summary>
    /// The direction of v, in radians from the +x axis.
    /// </summary>
    public static float radian(this Vector3 v) {
        return Mathf.Atan2(v.y, v.x);
    }
}
