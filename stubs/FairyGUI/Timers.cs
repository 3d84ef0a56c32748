// Stand-in for FairyGUI's Timers, GObjectPool and SwipeGesture (FairyGUI). Timers are ticked once a
// frame with the unscaled frame time by Stage's hidden behaviour; a callback is keyed by itself
// (adding it again resets it). GObjectPool keeps returned objects by resource URL. A SwipeGesture
// attached to an object is driven by HostInput.Swipe, as a finger would drive it.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void TimerCallback(object param);

    public class Timers
    {
        internal static Timers s_inst;

        sealed class Entry
        {
            public TimerCallback callback;
            public float interval, elapsed;
            public int repeat;
            public bool removed;
        }

        readonly List<Entry> _entries = new List<Entry>();

        public static Timers inst
        {
            get
            {
                Stage.Ensure();
                return s_inst;
            }
        }

        /// <summary>Calls callback every interval seconds, repeat times (0: until removed).</summary>
        public void Add(float interval, int repeat, TimerCallback callback)
        {
            Entry t = Find(callback);
            if (t == null) _entries.Add(t = new Entry { callback = callback });
            t.interval = interval;
            t.repeat = repeat;
            t.elapsed = 0;
        }

        /// <summary>Calls callback every frame until removed.</summary>
        public void AddUpdate(TimerCallback callback) => Add(0, 0, callback);

        public void Remove(TimerCallback callback)
        {
            Entry t = Find(callback);
            if (t == null) return;
            t.removed = true;
            _entries.Remove(t);
        }

        Entry Find(TimerCallback callback) => _entries.Find(t => t.callback == callback);

        /// <summary>One frame: timers added during it start next frame; timers removed during it are not called.</summary>
        internal void Update(float dt)
        {
            foreach (Entry t in _entries.ToArray())
            {
                if (t.removed) continue;
                t.elapsed += dt;
                if (t.elapsed + 1e-5f < t.interval) continue;
                t.elapsed = Mathf.Max(0, t.elapsed - t.interval);
                if (t.repeat > 0 && --t.repeat == 0) Remove(t.callback);
                t.callback(null);
            }
        }
    }

    public class GObjectPool
    {
        readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();

        /// <summary>manager is where Unity parks pooled display objects; nothing is drawn here, so it is not used.</summary>
        public GObjectPool(Transform manager) { }

        /// <summary>A pooled object made from url, else a new one.</summary>
        public GObject GetObject(string url)
        {
            string key = UIPackage.NormalizeURL(url) ?? url ?? "";
            if (_pool.TryGetValue(key, out var queue) && queue.Count > 0) return queue.Dequeue();
            return UIPackage.CreateObjectFromURL(url);
        }

        public void ReturnObject(GObject obj)
        {
            string url = obj.resourceURL;
            if (url == null) return;
            if (!_pool.TryGetValue(url, out var queue)) _pool[url] = queue = new Queue<GObject>();
            queue.Enqueue(obj);
        }

        /// <summary>Disposes every pooled object.</summary>
        public void Clear()
        {
            foreach (var queue in _pool.Values)
                foreach (var obj in queue) obj.Dispose();
            _pool.Clear();
        }
    }

    public class SwipeGesture
    {
        readonly GObject _host;

        /// <summary>Where the touch began and where it is now, in the host's space.</summary>
        public Vector2 _startPoint;
        public Vector2 _lastPoint;

        public SwipeGesture(GObject host)
        {
            _host = host;
            (host.gestures ??= new List<SwipeGesture>()).Add(this);
            onBegin = new EventListener(this, "onSwipeBegin");
            onMove = new EventListener(this, "onSwipeMove");
            onEnd = new EventListener(this, "onSwipeEnd");
        }

        public EventListener onBegin { get; }
        public EventListener onMove { get; }
        public EventListener onEnd { get; }

        internal void Begin(Vector2 global)
        {
            _startPoint = _lastPoint = _host.GlobalToLocal(global);
            onBegin.Call();
        }

        internal void Move(Vector2 global)
        {
            _lastPoint = _host.GlobalToLocal(global);
            onMove.Call();
        }

        internal void End() => onEnd.Call();
    }
}
