using UnityEngine;

/// <summary>
/// Local-space readers of a Transform.
/// </summary>
public static class TransformGetter
{
    public static Vector2 getXY(Transform tf) {
        return tf.localPosition;
    }

    public static Vector3 getScale(Transform tf) {
        return tf.localScale;
    }

    /// <summary>
    /// Rotation about z, in degrees (0 to 360).
    /// </summary>
    public static float getRotation(Transform tf) {
        return tf.localEulerAngles.z;
    }
}
