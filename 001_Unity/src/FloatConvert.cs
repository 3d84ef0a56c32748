using UnityEngine;

public static class FloatConvert
{
    /// <summary>
    /// Radians to degrees.
    /// </summary>
    public static float toAngle(this float radian) {
        return radian * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Degrees to radians.
    /// </summary>
    public static float toRadian(this float angle) {
        return angle * Mathf.Deg2Rad;
    }

    public static bool isZero(this float value) {
        return Mathf.Abs(value) < 1e-6f;
    }
}
