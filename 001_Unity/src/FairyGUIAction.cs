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

        public static void stopAllActions(this GObject node) {
            DOTween.Kill(node);
        }

        /// <summary>
        /// A point of the object's space in targetNode's space, or, when targetNode is null, in
        /// targetObject's space (GRoot's when that is null too).
        /// </summary>
        public static UnityEngine.Vector2 transformPoint(this GObject node, UnityEngine.Vector2 pt, INode targetNode, GObject targetObject) {
            if (targetNode == null) {
                return node.TransformPoint(pt, targetObject);
            }
            return targetNode.convertToNodeSpace(node.convertToWorldSpace(pt));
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
