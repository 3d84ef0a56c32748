using DG.Tweening;

namespace FairyGUI
{
    /// <summary>
    /// Tween actions on FairyGUI objects, the GObject twin of INodeAction.
    /// </summary>
    public static class FairyGUIAction
    {
        /// <summary>
        /// A sequence targeting the object; with isIndependentUpdate it ignores Time.timeScale.
        /// </summary>
        public static Sequence CreateSequence(this GObject node, bool isIndependentUpdate = false) {
            var sequence = DOTween.Sequence();
            sequence.target = node;
            sequence.SetUpdate(isIndependentUpdate);
            return sequence;
        }

        public static void stopActionByTag(this GObject node, string tag) {
            var tweens = DOTween.TweensByTarget(node);
            if (tweens == null) {
                return;
            }
            foreach (var tween in tweens) {
                if (tween != null && tween.id != null && tween.id.Equals(tag)) {
                    tween.Kill(true);
                }
            }
        }

        public static void runDelayAction(this GObject node, float delay, TweenCallback callback) {
            var sequence = node.CreateSequence();
            sequence.AppendInterval(delay);
            sequence.AppendCallback(callback);
        }

        public static TweenCallback showCallBack(this GObject node) {
            return () => node.visible = true;
        }

        public static TweenCallback hideCallBack(this GObject node) {
            return () => node.visible = false;
        }

        public static TweenCallback removeCallBack(this GObject node) {
            return () => node.RemoveFromParent();
        }
    }
}
