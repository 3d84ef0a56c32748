using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Points between a FairyGUI object's space and Unity world space. The stage lies in world space
    /// with its top-left corner at the origin, y pointing down the screen, at StageCamera.UnitsPerPixel
    /// world units per pixel.
    /// </summary>
    public static class FairyGUIConvert
    {
        public static Vector3 convertToNodeSpace(this GObject node, Vector3 worldPoint) {
            Vector2 global = new Vector2(worldPoint.x, -worldPoint.y) / StageCamera.UnitsPerPixel;
            return node.GlobalToLocal(global);
        }

        public static Vector3 convertToWorldSpace(this GObject node, Vector3 nodePoint) {
            Vector2 global = node.LocalToGlobal(nodePoint);
            return new Vector3(global.x, -global.y) * StageCamera.UnitsPerPixel;
        }
    }
}
