// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI.Label and GUIStyle. EngineHost runs
// OnGUI once a frame after LateUpdate; what was drawn in that pass is kept in GUI.DrawnLabels.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>Host side: the labels drawn in the last OnGUI pass, in drawing order.</summary>
        public static readonly List<(Rect position, string text, GUIStyle style)> DrawnLabels = new List<(Rect, string, GUIStyle)>();

        public static void Label(Rect position, string text, GUIStyle style) => DrawnLabels.Add((position, text, style));

        internal static void BeginPass() => DrawnLabels.Clear();
    }
}
