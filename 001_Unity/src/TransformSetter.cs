/*
 * Writes a transform's local position, scale and rotation; the 2D writers keep the current z and
 * the single-axis scale writers keep the other axes.
 */
using UnityEngine;

/// <summary>
/// Local-space writers of a Transform.
/// </summary>
public static class TransformSetter
{
    public static void setXY(Transform tf, Vector2 xy) {
        // The current z is carried over, so an xy move never resets it to 0.
        tf.localPosition = new Vector3(xy.x, xy.y, tf.localPosition.z);
    }

    public static void setPosition(Transform tf, Vector3 position) {
        tf.localPosition = position;
    }

    public static void setScale(Transform tf, float scale) {
        tf.localScale = new Vector3(scale, scale, tf.localScale.z);
    }

    public static void setScale(Transform tf, Vector3 scale) {
        tf.localScale = scale;
    }

    public static void setScaleX(Transform tf, float scaleX) {
        Vector3 scale = tf.localScale;
        scale.x = scaleX;
        tf.localScale = scale;
    }

    public static void setScaleY(Transform tf, float scaleY) {
        Vector3 scale = tf.localScale;
        scale.y = scaleY;
        tf.localScale = scale;
    }

    /// <summary>
    /// Rotation about z, in degrees.
    /// </summary>
    public static void setRotation(Transform tf, float rotation) {
        // Replaces the whole local rotation, so any x or y tilt is cleared.
        tf.localRotation = Quaternion.Euler(0, 0, rotation);
    }
}
