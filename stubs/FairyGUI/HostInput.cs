// Host side of the FairyGUI stand-in (no FairyGUI counterpart): touches made by the player program or
// a test, as a finger would make them on the device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public static class HostInput
    {
        /// <summary>Taps obj. Returns false, doing nothing, when no finger could reach obj: it is not in
        /// GRoot's display list, it or a parent is hidden or not touchable, or a modal window covers it.
        /// Otherwise the popups the tap is outside of close, and onClick bubbles from obj up to GRoot
        /// (a list item raises its list's onClickItem; a combo box opens or closes its dropdown).</summary>
        public static bool Click(GObject obj)
        {
            if (!Reachable(obj)) return false;
            GRoot.inst.ClosePopupsFor(obj);
            obj.onClick.BubbleCall();
            return true;
        }

        /// <summary>Swipes from obj's centre by (dx, dy) over the given number of frames: every
        /// SwipeGesture on obj and its parents gets onBegin now, onMove in each of the next frames
        /// and onEnd with the last move. Returns false, doing nothing, as Click does.</summary>
        public static bool Swipe(GObject obj, float dx, float dy, int frames = 10)
        {
            if (!Reachable(obj)) return false;
            GRoot.inst.ClosePopupsFor(obj);
            var gestures = new List<SwipeGesture>();
            for (GObject o = obj; o != null; o = o.parent)
                if (o.gestures != null) gestures.AddRange(o.gestures);
            Vector2 start = obj.LocalToGlobal(obj.size / 2);
            foreach (var g in gestures) g.Begin(start);
            new SwipeRun(gestures, start, new Vector2(dx, dy), Math.Max(1, frames)).Start();
            return true;
        }

        static bool Reachable(GObject obj)
        {
            if (obj == null || !obj.onStage) return false;
            for (GObject o = obj; o != null; o = o.parent)
                if (!o.visible || !o.touchable) return false;
            return GRoot.inst.Reaches(obj);
        }

        sealed class SwipeRun
        {
            readonly List<SwipeGesture> _gestures;
            readonly Vector2 _start, _delta;
            readonly int _frames;
            int _done;

            public SwipeRun(List<SwipeGesture> gestures, Vector2 start, Vector2 delta, int frames)
            {
                _gestures = gestures;
                _start = start;
                _delta = delta;
                _frames = frames;
            }

            public void Start() => Timers.inst.AddUpdate(Step);

            void Step(object param)
            {
                _done++;
                Vector2 pos = _start + _delta * ((float)_done / _frames);
                foreach (var g in _gestures) g.Move(pos);
                if (_done < _frames) return;
                Timers.inst.Remove(Step);
                foreach (var g in _gestures) g.End();
            }
        }
    }
}
