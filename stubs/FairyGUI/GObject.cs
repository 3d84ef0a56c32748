// Stand-in for FairyGUI's GObject, DisplayObject and GoWrapper (FairyGUI). Nothing is drawn: an object
// keeps its place (x/y relative to its parent, size, scale, rotation, pivot), its state and its
// events. A point goes from an object to its parent by: minus pivot, scale, rotate (degrees,
// clockwise, y down), plus pivot, plus top-left corner (xy, or xy minus the pivot point when the pivot
// is an anchor); LocalToGlobal repeats that up to GRoot, whose space is the global one.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GObject
    {
        public string name = string.Empty;

        float _z, _width, _height, _pivotX, _pivotY;
        bool _pivotAsAnchor;
        int _sortingOrder;
        Dictionary<string, EventListener> _listeners;
        internal PackageItem packageItem;
        internal List<SwipeGesture> gestures;
        // The display gear: shown only while its parent's controller is on one of these pages.
        internal Controller gearController;
        internal string[] gearPages;
        internal bool gearDisplayed => gearController == null || Array.IndexOf(gearPages, gearController.selectedPage) >= 0;

        public GObject() { displayObject = new DisplayObject { gOwner = this }; }

        public GComponent parent { get; internal set; }
        public DisplayObject displayObject { get; internal set; }
        public bool isDisposed { get; private set; }

        /// <summary>"ui://" + package id + item id of the package item this object was built from.</summary>
        public string resourceURL => packageItem?.url;

        public EventListener onClick => GetListener("onClick");
        public EventListener onAddedToStage => GetListener("onAddedToStage");
        public EventListener onRemovedFromStage => GetListener("onRemovedFromStage");

        public float x { get; set; }
        public float y { get; set; }
        public Vector2 xy { get => new Vector2(x, y); set => SetXY(value.x, value.y); }
        public Vector3 position { get => new Vector3(x, y, _z); set { SetXY(value.x, value.y); _z = value.z; } }
        public void SetXY(float xv, float yv) { x = xv; y = yv; }

        public float width { get => _width; set => SetSize(value, _height); }
        public float height { get => _height; set => SetSize(_width, value); }
        public Vector2 size { get => new Vector2(_width, _height); set => SetSize(value.x, value.y); }
        public void SetSize(float wv, float hv)
        {
            _width = Mathf.Max(0, wv);
            _height = Mathf.Max(0, hv);
        }
        public float actualWidth => _width * Mathf.Abs(scaleX);
        public float actualHeight => _height * Mathf.Abs(scaleY);

        public float scaleX { get; set; } = 1;
        public float scaleY { get; set; } = 1;
        public Vector2 scale { get => new Vector2(scaleX, scaleY); set { scaleX = value.x; scaleY = value.y; } }
        public float rotation { get; set; }
        public float alpha { get; set; } = 1;
        public bool visible { get; set; } = true;
        public bool touchable { get; set; } = true;

        public void SetPivot(float xv, float yv, bool asAnchor)
        {
            _pivotX = xv;
            _pivotY = yv;
            _pivotAsAnchor = asAnchor;
        }

        /// <summary>Children with a higher sortingOrder stay above those with a lower one in their parent.</summary>
        public int sortingOrder
        {
            get => _sortingOrder;
            set
            {
                if (value < 0) value = 0;
                if (_sortingOrder == value) return;
                _sortingOrder = value;
                parent?.ChildSortingOrderChanged(this);
            }
        }

        /// <summary>The text this object shows (text fields, labels, buttons, combo boxes); null for others.</summary>
        public virtual string text { get => null; set { } }

        public GButton asButton => this as GButton;
        public GGraph asGraph => this as GGraph;

        /// <summary>True while the object is in the display list of GRoot.inst.</summary>
        public bool onStage
        {
            get
            {
                GObject o = this;
                while (o.parent != null && o.gearDisplayed) o = o.parent;
                return o is GRoot r && r == GRoot.s_inst;
            }
        }

        public void Center()
        {
            GComponent r = parent ?? GRoot.inst;
            float px = _pivotAsAnchor ? _pivotX * _width : 0, py = _pivotAsAnchor ? _pivotY * _height : 0;
            SetXY((int)((r.width - _width) / 2) + px, (int)((r.height - _height) / 2) + py);
        }

        public void MakeFullScreen() => SetSize(GRoot.inst.width, GRoot.inst.height);

        public void RemoveFromParent() => parent?.RemoveChild(this);

        public virtual void ConstructFromResource() { }

        public virtual void Dispose()
        {
            if (isDisposed) return;
            RemoveFromParent();
            isDisposed = true;
            displayObject = null;
        }

        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (GObject o = this; o != null; o = o.parent) pt = o.LocalToParent(pt);
            return pt;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            var chain = new List<GObject>();
            for (GObject o = this; o != null; o = o.parent) chain.Add(o);
            for (int i = chain.Count - 1; i >= 0; i--) pt = chain[i].ParentToLocal(pt);
            return pt;
        }

        /// <summary>A point of this object's space in targetSpace's space (GRoot's when targetSpace is null).</summary>
        public Vector2 TransformPoint(Vector2 pt, GObject targetSpace)
        {
            if (targetSpace == this) return pt;
            Vector2 global = LocalToGlobal(pt);
            return targetSpace != null ? targetSpace.GlobalToLocal(global) : global;
        }

        Vector2 PivotPoint => new Vector2(_pivotX * _width, _pivotY * _height);
        Vector2 TopLeft => _pivotAsAnchor ? xy - PivotPoint : xy;

        Vector2 LocalToParent(Vector2 p)
        {
            Vector2 pv = PivotPoint;
            p = Rotate(Vector2.Scale(p - pv, scale), rotation);
            return p + pv + TopLeft;
        }

        Vector2 ParentToLocal(Vector2 p)
        {
            Vector2 pv = PivotPoint;
            p = Rotate(p - TopLeft - pv, -rotation);
            return new Vector2(scaleX != 0 ? p.x / scaleX : 0, scaleY != 0 ? p.y / scaleY : 0) + pv;
        }

        static Vector2 Rotate(Vector2 p, float degrees)
        {
            if (degrees == 0) return p;
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector2(p.x * c - p.y * s, p.x * s + p.y * c);
        }

        internal EventListener GetListener(string type)
        {
            _listeners ??= new Dictionary<string, EventListener>();
            if (!_listeners.TryGetValue(type, out var l)) _listeners[type] = l = new EventListener(this, type);
            return l;
        }

        internal EventListener FindListener(string type) => _listeners != null && _listeners.TryGetValue(type, out var l) ? l : null;

        /// <summary>Raises onAddedToStage / onRemovedFromStage here and (components) in every descendant.</summary>
        internal virtual void BroadcastStage(bool added) => FindListener(added ? "onAddedToStage" : "onRemovedFromStage")?.Call();

        /// <summary>Applies the attributes of the element that placed this object in a component.</summary>
        internal virtual void Setup(XML e)
        {
            name = e.GetAttribute("name", name);
            SetXY(e.GetAttributeFloat("x", x), e.GetAttributeFloat("y", y));
            SetSize(e.GetAttributeFloat("width", _width), e.GetAttributeFloat("height", _height));
            visible = e.GetAttributeBool("visible", true);
        }
    }

    /// <summary>What an object shows on screen; here only a handle that a GGraph can replace.</summary>
    public class DisplayObject
    {
        public GObject gOwner { get; internal set; }
    }

    /// <summary>A display object that hosts a Unity GameObject (a Spine skeleton, an effect) in the UI.</summary>
    public class GoWrapper : DisplayObject
    {
        public GoWrapper(GameObject go) { SetWrapTarget(go, false); }

        public GameObject wrapTarget { get; private set; }

        public void SetWrapTarget(GameObject target, bool cloneMaterial) => wrapTarget = target;
    }
}
