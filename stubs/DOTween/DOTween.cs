// Stand-in for DOTween (DG.Tweening): the DOTween entry points and the hidden component that
// advances every playing tween once per frame. A tween made during frame N first moves in frame
// N+1, by Time.deltaTime (Time.unscaledDeltaTime after SetUpdate(true)). Callback and setter
// errors are logged and kept in EngineHost.Exceptions, as DOTween's safe mode logs them; a tween
// whose update throws is killed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public static class DOTween
    {
        static readonly List<Tween> s_Playing = new List<Tween>();
        static DOTweenComponent s_Component;

        public static Sequence Sequence() => Register(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Register(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            Register(new ValueTweener<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped));

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Register(new ValueTweener<Color>(getter, setter, endValue, duration, Color.LerpUnclamped));

        /// <summary>Kills every playing tween whose id or target equals targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in s_Playing.ToArray())
                if (!t.killed && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId)))
                {
                    t.Kill(complete);
                    n++;
                }
            return n;
        }

        /// <summary>The playing tweens with this target (tweens nested in a Sequence are not listed), or null.</summary>
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
        {
            List<Tween> found = null;
            foreach (var t in s_Playing)
                if (!t.killed && Equals(t.target, target)) (found ??= new List<Tween>()).Add(t);
            return found;
        }

        static T Register<T>(T tween) where T : Tween
        {
            if (s_Component == null)
            {
                // A component that existed and is gone means the engine was reset: its tweens go too.
                if (!ReferenceEquals(s_Component, null)) s_Playing.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Component = go.AddComponent<DOTweenComponent>();
            }
            tween.createdFrame = Time.frameCount;
            s_Playing.Add(tween);
            return tween;
        }

        internal static void Remove(Tween t) => s_Playing.Remove(t);

        internal static void Tick()
        {
            foreach (var t in s_Playing.ToArray())
            {
                if (t.killed || t.isSequenced || t.createdFrame >= Time.frameCount) continue;
                try
                {
                    t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Report(e);
                    t.Kill(false);
                }
            }
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            EngineHost.Exceptions.Add(e);
            Debug.LogException(e);
        }
    }

    /// <summary>The hidden per-frame driver, on a DontDestroyOnLoad GameObject made on first use.</summary>
    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Tick();
    }
}
