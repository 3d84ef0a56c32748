/*
 * Converts 2D points between a transform's local and world space; the input gets z 0 and the
 * result loses z.
 */
using UnityEngine;

public static class TransformConvert
{
    public static Vector2 convertToNodeSpace(this Transform tf, Vector2 worldPoint) {
        return tf.InverseTransformPoint(worldPoint);
    }

    public static Vector2 convertToWorldSpace(this Transform tf, Vector2 nodePoint) {
        return tf.TransformPoint(nodePoint);
    }
}
