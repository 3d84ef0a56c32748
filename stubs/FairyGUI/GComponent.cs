// Stand-in for FairyGUI's GComponent, Controller and Transition (FairyGUI). A component holds its
// children in index order (children with a sortingOrder stay on top), its controllers and its
// transitions. Built from a package item, ConstructFromResource makes the children depth-first, then
// the controllers and transitions, then calls ConstructFromXML. A transition draws nothing: it ends
// after its duration in frame time (Timers) and then calls its completion callback.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        internal readonly List<Transition> _transitions = new List<Transition>();

        public int numChildren => _children.Count;

        public GObject AddChild(GObject child) => AddChildAt(child, _children.Count);

        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (index < 0 || index > _children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Invalid child index: " + index);
            if (child.parent == this)
            {
                SetChildIndex(child, index);
                return child;
            }
            child.RemoveFromParent();
            _children.Insert(PlaceFor(child, index), child);
            child.parent = this;
            if (onStage) child.BroadcastStage(true);
            return child;
        }

        public GObject RemoveChild(GObject child) => RemoveChild(child, false);

        public GObject RemoveChild(GObject child, bool dispose)
        {
            int i = _children.IndexOf(child);
            if (i >= 0) RemoveChildAt(i, dispose);
            return child;
        }

        public virtual GObject RemoveChildAt(int index, bool dispose)
        {
            GObject child = GetChildAt(index);
            _children.RemoveAt(index);
            child.parent = null;
            if (onStage) child.BroadcastStage(false);
            if (dispose) child.Dispose();
            return child;
        }

        public GObject GetChildAt(int index)
        {
            if (index < 0 || index >= _children.Count)
                throw new ArgumentOutOfRangeException(nameof(index), $"Invalid child index: {index} ({GetType().Name} has {_children.Count} children)");
            return _children[index];
        }

        public GObject GetChild(string name) => _children.Find(c => c.name == name);
        public int GetChildIndex(GObject child) => _children.IndexOf(child);
        public GObject[] GetChildren() => _children.ToArray();

        public void SetChildIndex(GObject child, int index)
        {
            if (!_children.Remove(child)) throw new ArgumentException("Not a child of this container");
            _children.Insert(PlaceFor(child, Math.Max(0, Math.Min(index, _children.Count))), child);
        }

        public Controller GetControllerAt(int index) => _controllers[index];
        public Transition GetTransitionAt(int index) => _transitions[index];

        public virtual void ConstructFromXML(XML xml) { }

        public override void ConstructFromResource()
        {
            if (packageItem == null) return;
            UIPackage.BuildContent(this, packageItem);
            ConstructExtension();
            ConstructFromXML(packageItem.xml);
        }

        /// <summary>Finds the named parts of a button, label, combo box or progress bar.</summary>
        internal virtual void ConstructExtension() { }

        public override void Dispose()
        {
            if (isDisposed) return;
            RemoveFromParent();
            foreach (var t in _transitions) t.Stop(false);
            var children = _children.ToArray();
            _children.Clear();
            foreach (var c in children)
            {
                c.parent = null;
                c.Dispose();
            }
            base.Dispose();
        }

        internal override void BroadcastStage(bool added)
        {
            var children = _children.ToArray();
            base.BroadcastStage(added);
            foreach (var c in children)
                if (c.parent == this && c.onStage == added) c.BroadcastStage(added);
        }

        internal void ChildSortingOrderChanged(GObject child)
        {
            _children.Remove(child);
            _children.Insert(PlaceFor(child, _children.Count), child);
        }

        /// <summary>Where a child asked for at index goes: children with no sortingOrder stay below the
        /// sorted ones, which are kept in ascending sortingOrder.</summary>
        int PlaceFor(GObject child, int index)
        {
            if (child.sortingOrder == 0)
            {
                int firstSorted = _children.FindIndex(c => c.sortingOrder != 0);
                return firstSorted < 0 ? index : Math.Min(index, firstSorted);
            }
            int i = 0;
            while (i < _children.Count && _children[i].sortingOrder <= child.sortingOrder) i++;
            return i;
        }
    }

    public class Controller
    {
        readonly List<string> _pages;
        int _selectedIndex;

        internal Controller(string name, IEnumerable<string> pages)
        {
            this.name = name;
            _pages = new List<string>(pages);
            _selectedIndex = _pages.Count > 0 ? 0 : -1;
        }

        public string name { get; }
        public EventListener onChanged => _onChanged ??= new EventListener(this, "onChanged");
        EventListener _onChanged;

        public int selectedIndex
        {
            get => _selectedIndex;
            // Setting the index here only stores it and calls onChanged. FairyGUI's Controller
            // also records the previous index and applies the new page to the gears of the owning
            // component's children, so gear-driven changes to position, visibility or look never
            // happen in this stub.
            set
            {
                if (value < -1 || value >= _pages.Count) throw new ArgumentOutOfRangeException(nameof(value), "Invalid selected index: " + value);
                if (_selectedIndex == value) return;
                _selectedIndex = value;
                _onChanged?.Call();
            }
        }

        /// <summary>The selected page's name; setting an unknown name selects page 0, as FairyGUI does.</summary>
        public string selectedPage
        {
            get => _selectedIndex >= 0 ? _pages[_selectedIndex] : null;
            set => selectedIndex = Math.Max(0, _pages.IndexOf(value));
        }
    }

    public delegate void PlayCompleteCallback();

    public class Transition
    {
        readonly float _duration;
        PlayCompleteCallback _onComplete;

        internal Transition(string name, float duration)
        {
            this.name = name;
            _duration = duration;
        }

        public string name { get; }
        public bool playing { get; private set; }
        public bool invalidateBatchingEveryFrame { get; set; }

        public void Play() => Play(null);

        /// <summary>Plays for the transition's duration, then calls onComplete. Playing again while it
        /// plays first completes the running play (its callback is called).</summary>
        public void Play(PlayCompleteCallback onComplete)
        {
            Stop(true);
            playing = true;
            _onComplete = onComplete;
            if (_duration <= 0) Complete(null);
            else Timers.inst.Add(_duration, 1, Complete);
        }

        internal void Stop(bool processCallback)
        {
            if (!playing) return;
            Timers.inst.Remove(Complete);
            if (processCallback) Complete(null);
            else { playing = false; _onComplete = null; }
        }

        void Complete(object param)
        {
            PlayCompleteCallback callback = _onComplete;
            playing = false;
            _onComplete = null;
            callback?.Invoke();
        }
    }
}
