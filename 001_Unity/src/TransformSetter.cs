using UnityEngine;

/// <summary>
/// Local-space writers of a Transform. A null Transform is ignored.
/// </summary>
public static class TransformSetter
{
    public static void setXY(Transform tf, Vector2 xy) {
        if (tf == null) {
            return;
        }
        tf.localPosition = new Vector3(xy.x, xy.y, tf.localPosition.z);
    }

    public static void setPosition(Transform tf, Vector3 position) {
        if (tf == null) {
            return;
        }
        tf.localPosition = position;
    }

    public static void setScale(Transform tf, float scale) {
        if (tf == null) {
            return;
        }
        tf.localScale = new Vector3(scale, scale, tf.localScale.z);
    }

    public static void setScale(Transform tf, Vector3 scale) {
        if (tf == null) {
            return;
        }
        tf.localScale = scale;
    }

    public static void setScaleX(Transform tf, float scaleX) {
        if (tf == null) {
            return;
        }
        Vector3 scale = tf.localScale;
        scale.x = scaleX;
        tf.localScale = scale;
    }

    public static void setScaleY(Transform tf, float scaleY) {
        if (tf == null) {
            return;
        }
        Vector3 scale = tf.localScale;
        scale.y = scaleY;
        tf.localScale = scale;
    }

    /// <summary>
    /// Rotation about z, in degrees.
    /// </summary>
    public static void setRotation(Transform tf, float rotation) {
        if (tf == null) {
            return;
        }
        tf.localRotation = Quaternion.Euler(0, 0, rotation);
    }
}
