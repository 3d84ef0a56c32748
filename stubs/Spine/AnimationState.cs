// Stand-in for the Spine runtime's animation playback (namespace Spine): Animation (a name and a
// duration; placeholder data has no timelines, so applying one leaves the pose as it is),
// AnimationStateData, AnimationState with tracks and queues, and TrackEntry.
// Events (entry first, then the state): Start when an entry becomes current; Complete when a
// non-looping entry reaches its duration, or at each loop end of a looping one; End when the
// entry is replaced (SetAnimation, or the queued entry taking over) or its track is cleared.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Duration = duration;
        }

        public string Name { get; }
        /// <summary>Length of one play in seconds.</summary>
        public float Duration { get; set; }

        public override string ToString() => Name;
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData ?? throw new ArgumentNullException(nameof(skeletonData));
        }

        public SkeletonData SkeletonData { get; }
    }

    public class TrackEntry
    {
        internal float hold;
        internal bool completed;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public Animation Animation { get; }
        public int TrackIndex { get; }
        public bool Loop { get; set; }
        /// <summary>For a queued entry: seconds after the previous entry started when this one takes
        /// over. For an entry that AddAnimation put on an empty track: seconds before it starts playing.</summary>
        public float Delay { get; set; }
        /// <summary>Seconds this entry has played.</summary>
        public float TrackTime { get; set; }
        /// <summary>The entry queued after this one, or null.</summary>
        public TrackEntry Next { get; internal set; }

        public event AnimationState.TrackEntryDelegate Start, Complete, End;

        internal void Raise(int kind)
        {
            var handler = kind == 0 ? Start : kind == 1 ? Complete : End;
            handler?.Invoke(this);
        }

        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        const int StartEvent = 0, CompleteEvent = 1, EndEvent = 2;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public AnimationStateData Data { get; }
        /// <summary>Multiplies the time given to Update.</summary>
        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start, Complete, End;

        /// <summary>Plays the named animation now on the track, replacing what played there and
        /// dropping its queue. Returns null when the skeleton data has no such animation.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            return animation == null ? null : SetAnimation(trackIndex, animation, loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            if (trackIndex < 0) throw new ArgumentOutOfRangeException(nameof(trackIndex));
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry old = tracks[trackIndex];
            var entry = new TrackEntry(trackIndex, animation, loop);
            tracks[trackIndex] = entry;
            if (old != null) Raise(old, EndEvent);
            Raise(entry, StartEvent);
            return entry;
        }

        /// <summary>Queues the named animation after the last entry of the track (plays it at once
        /// on an empty track). Returns null when the skeleton data has no such animation.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            return animation == null ? null : AddAnimation(trackIndex, animation, loop, delay);
        }

        /// <summary>delay &gt; 0: seconds after the previous entry starts. delay &lt;= 0: the end of the
        /// previous entry (of its current loop when it loops) plus delay.</summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animation, loop);
                first.Delay = first.hold = Math.Max(0f, delay);
                return first;
            }
            while (last.Next != null) last = last.Next;
            if (delay <= 0f)
            {
                float d = last.Animation.Duration;
                if (last.Loop && d > 0f) delay += d * Math.Max(1f, (float)Math.Ceiling(last.TrackTime / d));
                else delay += Math.Max(d, last.TrackTime);
                delay = Math.Max(0f, delay);
            }
            var entry = new TrackEntry(trackIndex, animation, loop) { Delay = delay };
            last.Next = entry;
            return entry;
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float dt = delta;
                if (entry.hold > 0f)
                {
                    entry.hold -= dt;
                    if (entry.hold > 0f) continue;
                    dt = -entry.hold;
                    entry.hold = 0f;
                }
                Advance(i, entry, dt);
            }
        }

        void Advance(int track, TrackEntry entry, float dt)
        {
            while (true)
            {
                float previous = entry.TrackTime, d = entry.Animation.Duration;
                entry.TrackTime += dt;
                if (entry.Loop)
                {
                    if (d > 0f)
                        for (int n = (int)(entry.TrackTime / d) - (int)(previous / d); n > 0 && tracks[track] == entry; n--)
                            Raise(entry, CompleteEvent);
                }
                else if (!entry.completed && entry.TrackTime >= d)
                {
                    entry.completed = true;
                    Raise(entry, CompleteEvent);
                }
                // An event handler may have changed the track.
                if (tracks[track] != entry) return;
                TrackEntry next = entry.Next;
                if (next == null || entry.TrackTime < next.Delay) return;
                dt = entry.TrackTime - next.Delay;
                tracks[track] = next;
                Raise(entry, EndEvent);
                if (tracks[track] != next) return;
                Raise(next, StartEvent);
                if (tracks[track] != next) return;
                entry = next;
            }
        }

        /// <summary>Poses the skeleton with the current entries. Placeholder animations have no
        /// timelines, so the pose is left as it is. Returns whether any track played.</summary>
        public bool Apply(Skeleton skeleton)
        {
            if (skeleton == null) throw new ArgumentNullException(nameof(skeleton));
            foreach (var entry in tracks) if (entry != null && entry.hold <= 0f) return true;
            return false;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>Empties the track and drops its queue; the current entry gets End.</summary>
        public void ClearTrack(int trackIndex)
        {
            TrackEntry entry = GetCurrent(trackIndex);
            if (entry == null) return;
            tracks[trackIndex] = null;
            Raise(entry, EndEvent);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
        }

        /// <summary>Empties every track and sets TimeScale back to 1.</summary>
        public void Reset()
        {
            ClearTracks();
            tracks.Clear();
            TimeScale = 1f;
        }

        void Raise(TrackEntry entry, int kind)
        {
            entry.Raise(kind);
            var handler = kind == StartEvent ? Start : kind == CompleteEvent ? Complete : End;
            handler?.Invoke(entry);
        }
    }
}
