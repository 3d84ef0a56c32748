// Stand-in for DOTween's tween types (DG.Tweening): Tween, Tweener and Sequence. A Tweener moves a
// value from what its getter returns when it first plays to the end value, with DOTween's default
// ease (OutQuad). A Sequence plays its appended tweens, intervals and callbacks in order; tweens
// inside it take their start values when the sequence reaches them. Loops restart from the
// beginning (-1 = forever); the tween then completes, fires OnComplete and is killed.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;

        internal bool isIndependentUpdate, isSequenced, killed, complete;
        internal int loops = 1, completedLoops, createdFrame;
        internal float position, elapsed;
        internal bool loopStarted;
        internal TweenCallback onComplete;

        internal Tween() { }

        /// <summary>Length of one loop.</summary>
        internal abstract float Duration { get; }

        /// <summary>Length of all loops (an endless tween counts one, and plays once inside a Sequence).</summary>
        internal float FullDuration => Duration * Math.Max(1, loops);

        /// <summary>Moves the state from time 'from' to 'to' in the current loop.</summary>
        internal abstract void Render(float from, float to, bool loopStart);

        /// <summary>Sets the end state at once, without running callbacks inside a Sequence.</summary>
        internal abstract void JumpToEnd();

        internal virtual void Rewind()
        {
            position = 0f;
            loopStarted = false;
        }

        internal void Advance(float dt)
        {
            float d = Duration;
            while (true)
            {
                bool loopStart = !loopStarted;
                loopStarted = true;
                float from = position, to = Math.Min(position + Math.Max(dt, 0f), d);
                dt -= to - from;
                position = to;
                elapsed += to - from;
                Render(from, to, loopStart);
                if (killed || complete || position < d) return;
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Complete();
                    return;
                }
                Rewind();
                if (dt <= 0f || d <= 0f) return;
            }
        }

        internal void Complete()
        {
            complete = true;
            if (!isSequenced)
            {
                killed = true;
                DOTween.Remove(this);
            }
            DOTween.Invoke(onComplete);
        }

        /// <summary>Back to the state before playing, for a new loop of the Sequence holding it.</summary>
        internal void ResetNested()
        {
            complete = false;
            completedLoops = 0;
            elapsed = 0f;
            Rewind();
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly T m_End;
        readonly float m_Duration;
        readonly Func<T, T, float, T> m_Lerp;
        T m_Start;
        bool m_Started;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_End = endValue;
            m_Duration = Math.Max(0f, duration);
            m_Lerp = lerp;
        }

        internal override float Duration => m_Duration;

        internal override void Render(float from, float to, bool loopStart)
        {
            if (!m_Started)
            {
                m_Start = m_Getter();
                m_Started = true;
            }
            float k = m_Duration > 0f ? to / m_Duration : 1f;
            m_Setter(k >= 1f ? m_End : m_Lerp(m_Start, m_End, k * (2f - k)));
        }

        internal override void JumpToEnd() => m_Setter(m_End);
    }

    public sealed class Sequence : Tween
    {
        readonly System.Collections.Generic.List<(float time, Tween tween, TweenCallback callback)> m_Items =
            new System.Collections.Generic.List<(float, Tween, TweenCallback)>();
        float m_Duration;

        internal Sequence() { }

        internal override float Duration => m_Duration;

        internal void Add(Tween t)
        {
            DOTween.Remove(t);
            t.isSequenced = true;
            if (t.loops < 0) t.loops = 1;
            m_Items.Add((m_Duration, t, null));
            m_Duration += t.FullDuration;
        }

        internal void AddInterval(float interval) => m_Duration += Math.Max(0f, interval);

        internal void AddCallback(TweenCallback callback) => m_Items.Add((m_Duration, null, callback));

        internal override void Render(float from, float to, bool loopStart)
        {
            foreach (var (time, tween, callback) in m_Items.ToArray())
            {
                if (killed) return;
                if (callback != null)
                {
                    if ((loopStart ? time >= from : time > from) && time <= to) DOTween.Invoke(callback);
                }
                else if (!tween.complete && to >= time)
                {
                    // Once the sequence is past the tween's end, the tween ends whatever the rounding.
                    tween.Advance(to >= time + tween.FullDuration ? float.PositiveInfinity : to - time - tween.elapsed);
                }
            }
        }

        internal override void JumpToEnd()
        {
            foreach (var (_, tween, _) in m_Items)
                if (tween != null && !tween.complete)
                {
                    tween.JumpToEnd();
                    tween.complete = true;
                }
        }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (var (_, tween, _) in m_Items) tween?.ResetNested();
        }
    }
}
