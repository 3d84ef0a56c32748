public static class ObjectConvert
{
    /// <summary>
    /// True for null and for a destroyed Unity object.
    /// </summary>
    public static bool isNull(object obj) {
        if (obj is UnityEngine.Object unityObject) {
            return unityObject == null;
        }
        return obj == null;
    }
}
