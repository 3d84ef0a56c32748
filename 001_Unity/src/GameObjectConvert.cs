/*
 * Maps a world point into a GameObject's local space through its transform.
 */
using UnityEngine;

public static class GameObjectConvert
{
    public static Vector3 convertToNodeSpace(GameObject go, Vector3 worldPoint) {
        return go.transform.InverseTransformPoint(worldPoint);
    }
}
