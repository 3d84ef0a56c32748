// Stand-in for DOTween's extension methods (DG.Tweening): the settings (SetId, SetTarget, SetUpdate,
// SetLoops, SetRecyclable, OnComplete), the Sequence builders (Append, AppendInterval,
// AppendCallback) and Kill.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null) t.target = target;
            return t;
        }

        /// <summary>true: advances with unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>Number of times the tween plays; -1 repeats forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        /// <summary>Kept for DOTween's pooling; has no effect here.</summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween => t;

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>Adds the tween at the end; it then plays only as part of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && t != null && t != s && !t.killed) s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s?.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (callback != null) s?.AddCallback(callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween. With complete, it first jumps to its end values and fires
        /// OnComplete (an endless loop is just stopped). A tween inside a Sequence is left to it.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed || t.isSequenced) return;
            if (complete && t.loops >= 0 && !t.complete)
            {
                t.JumpToEnd();
                t.Complete();
            }
            t.killed = true;
            DOTween.Remove(t);
        }
    }
}
