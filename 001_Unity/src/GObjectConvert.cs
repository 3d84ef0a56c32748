using DG.Tweening;
using FairyGUI;
using UnityEngine;

/// <summary>
/// DOTween tweens on FairyGUI objects; the object is the tween's target, so FairyGUIAction.stopAllActions stops them.
/// </summary>
public static class GObjectConvert
{
    public static Tweener DoTweenScale(this GObject node, Vector2 endValue, float duration) {
        return DOTween.To(() => node.scale, x => node.scale = x, endValue, duration).SetTarget(node);
    }

    public static Tweener DoTweenMove(this GObject node, Vector2 endValue, float duration) {
        return DOTween.To(() => node.xy, x => node.xy = x, endValue, duration).SetTarget(node);
    }

    public static Tweener DoTweenFade(this GObject node, float endValue, float duration) {
        return DOTween.To(() => node.alpha, x => node.alpha = x, endValue, duration).SetTarget(node);
    }
}
