/*
 * Extension methods that build DOTween tweens and sequences on INode properties, with every tween
 * targeted at the node so TweensByTarget and DOTween.Kill(node) can find it. Shake actions are
 * tagged with an id, so a new shake can stop the old one by tag before it steps through an offset
 * table. The property tweens use SetUpdate(true), which makes them run independently of Unity's
 * time scale. Sequences without an id can only be stopped through stopAllActions.
 */
using System;
using DG.Tweening;
using UnityEngine;

/**
 *@brief A lot of extension functions for 'node' which implement the Tween functions.
 */
public static class INodeAction
{
    /// <summary>
    /// 21 steps at 1/30 s each, so a mule shake lasts about 0.7 s. Both tables end at 0, so the
    /// node ends at rest.
    /// </summary>
    public static readonly float[] muleShakeFloat =
        {0f, -14.49f, 13.23f, -9.415f, 24.6f, 6.653f, -11.29f, 5.426f, 22.14f, 6.653f, -8.837f, 3.698f, 16.23f, -5.413f, 14.68f, -3.961f, 9.772f, 4.751f, 0f, 4.751f, 0f};

    public static readonly float[] bulletWeakShakeFloat = { 0, -10, 10, -3, 8, -1.5f, 0 };

    public static Tween getActionByTag<T>(this INode node,T tag) {
        var tweens = DOTween.TweensByTarget(node);
        if (tweens == null) {
            return null;
        }
    
        foreach (var tween in tweens) {
            // id.Equals(tag) compares boxed values, so a tag matches only an id of the same type
            // and value. The first match is returned.
            if (tween != null && tween.id != null && tween.id.Equals(tag)) {
                return tween;
            }
        }
        return null;
    }

    public static void stopActionByTag<T>(this INode node,T tag) {
        var tweens = DOTween.TweensByTarget(node);
        if (tweens == null) {
            return;
        }
 
        foreach (var tween in tweens) {
            if (tween != null && tween.id != null && tween.id.Equals(tag)) {
                // Kill(true) completes the tween before killing it.
                tween.Kill(true);
            }
        }
    }

    public static void stopAllActions(this INode node) {
        DOTween.Kill(node);
    }

    public static void runMuleShakeAction(this INode node) {
        node.stopActionByTag(CommonDefine.ShakeAnimate);
        // Zeroing after the stop gives the new shake a fixed start, whatever the old one left.
        node.xy = Vector2.zero;
        var sequence = DOTween.Sequence();
        sequence.target = node;
        sequence.id = CommonDefine.ShakeAnimate;
        foreach (var offsetY in muleShakeFloat) {
            // foreach gives each lambda its own value of offsetY.
            sequence.AppendCallback(() => { node.xy = new Vector2(0,offsetY);});
            sequence.AppendInterval(1f / 30);
        }
    }

    public static void runBulletWeakShakeAction(this INode node) {
        node.stopActionByTag(CommonDefine.ShakeAnimate);
        node.xy = Vector2.zero;
        var sequence = DOTween.Sequence();
        sequence.target = node;
        sequence.id = CommonDefine.ShakeAnimate;
        foreach (var offsetY in bulletWeakShakeFloat)
        {
            sequence.AppendCallback(() => { node.xy = new Vector2(0, offsetY); });
            sequence.AppendInterval(1f / 30);
        }
    }

    public static void runRemoveAction(this INode node, float duration) {
        var sequence = DOTween.Sequence();
        sequence.target = node;
        sequence.AppendInterval(duration);
        // Removal happens after duration seconds through a callback that calls removeFromParent.
        sequence.OnComplete(node.removeCallBack());
    }

    public static void runRemoveActionByFadeOut(this INode node, float duration) {
        var sequence = DOTween.Sequence();
        sequence.target = node;
        var tween = node.fadeOut(duration);
        sequence.Append(tween);
        // The fade and the wait each last duration, so with 0.5 the node is removed after 1 s.
        sequence.AppendInterval(duration);
        sequence.OnComplete(node.removeCallBack());
    }

    public static void runCallbackByDuration(this INode node, float duration, TweenCallback callback) {
        var sequence = DOTween.Sequence();
        sequence.target = node;
        sequence.AppendInterval(duration);
        sequence.AppendCallback(callback);
    }

    public static void runShowActionByDuration(this INode node, float duration, bool visible = true) {
        var sequence = DOTween.Sequence();
        sequence.target = node;
        sequence.AppendInterval(duration);
        sequence.AppendCallback(node.setVisibleCallBack(visible));
    }
    
    public static Sequence createSequence(this INode node) {
        var sequence = DOTween.Sequence();
        sequence.target = node;
        return sequence;
    }

    public static Tweener fadeOut(this INode node, float duration) {
        return node.fadeTo(0, duration);
    }

    public static Tweener fadeIn(this INode node, float duration) {
        return node.fadeTo(1, duration);
    }

    public static Tweener fadeTo(this INode node, float endValue, float duration) {
        // fadeOut and fadeIn are this call with alpha 0 and 1.
        return DOTween.To(()=>node.alpha,x=>node.alpha =x,endValue, duration).SetUpdate(true).SetTarget(node);
    }

    public static Tween rotateTo(this INode node, float endValue, float duration) {
        return DOTween.To(()=>node.rotation,x=>node.rotation =x,endValue, duration).SetUpdate(true).SetTarget(node);
    }

    public static Tween rotateBy(this INode node, float endValue, float duration) {
        // The end value is fixed when the tween is made: rotation 30 with rotateBy(45) always
        // tweens to 75, even if rotation changes before it plays.
        return DOTween.To(()=>node.rotation,x=>node.rotation =x,endValue + node.rotation, duration).SetUpdate(true).SetTarget(node);
    }

    public static Tween moveTo(this INode node, Vector2 endValue, float duration) {
        return DOTween.To(()=>node.xy,x=>node.xy =x,endValue, duration).SetUpdate(true).SetTarget(node);
    }

    public static Tween moveBy(this INode node, Vector2 endValue, float duration) {
        // Like rotateBy, the target is the current xy plus the offset, taken at creation.
        return DOTween.To(()=>node.xy,x=>node.xy =x,endValue + node.xy, duration).SetUpdate(true).SetTarget(node);
    }

    public static Tween scaleTo(this INode node, float endValue, float duration) {
        return DOTween.To(()=>node.scale,x=>node.scale =x,endValue, duration).SetUpdate(true).SetTarget(node);
    }

    public static Tween scaleXTo(this INode node, float endValue, float duration) {
        return DOTween.To(()=>node.scaleX,x=>node.scaleX =x,endValue, duration).SetUpdate(true).SetTarget(node);
    }

    public static Tween scaleYTo(this INode node, float endValue, float duration) {
        return DOTween.To(()=>node.scaleY,x=>node.scaleY =x,endValue, duration).SetUpdate(true).SetTarget(node);
    }
    
    public static Tweener tintTo(this INode node, Color endValue, float duration) {
        return DOTween.To(()=>node.color,x=>node.color =x,endValue, duration).SetUpdate(true).SetTarget(node);
    }

    public static TweenCallback removeCallBack(this INode node) {
        return ()=> node.removeFromParent();
    }

    public static TweenCallback showCallBack(this INode node) {
        return node.setVisibleCallBack();
    }

    public static TweenCallback hideCallBack(this INode node) {
        return node.setVisibleCallBack(false);
    }

    static TweenCallback setVisibleCallBack(this INode node,bool visible = true) {
        // The closure captures visible, so the callback always applies the value given when it was
        // built.
        return () => node.visible = visible;
    }
}
