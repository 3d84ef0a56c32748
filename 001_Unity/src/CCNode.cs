/*
 * Scene-graph node on a Unity GameObject with a cocos2d-style API. Position, scale and rotation
 * are cached in fields and written to the Transform, either at once by the setters or later from
 * dirty flags in actualUpdate and fixedUpdate, while beginUpdate reloads the untouched values from
 * the Transform. Children sit in _children sorted by zOrder, and every node also threads its whole
 * subtree into a prev/next draw list that addSortingList and removeSortingList splice, setting
 * BattleUtils.zOrderDirty. Colour and opacity cascade down through displayColor, and remove()
 * resets the node before despawning it through TrashMan.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using DG.Tweening;
using FairyGUI;
using System;

public class CCNode : MonoBehaviour, INode, INodeSetter {

    public static CCNode node(string name = "Node") {
        return GameObjectCreate.createByPrefab<CCNode>(name, null);
    }

    public static T node<T>(string name = "Node") where T : CCNode {
        return GameObjectCreate.create<T>(name);
    }

    protected Vector2 _xy = Vector2.zero;
    protected Vector2 _velocity = Vector2.zero;
    protected float _scaleX = 1.0f;
    protected float _scaleY = 1.0f;
    protected float _rotation;
    protected string _zLayer = "0";
    /// <summary>
    /// Dirty flags mark values still waiting to be written out. actualUpdate and fixedUpdate write
    /// them and clear the flag, and updateParameterByTransform(true) leaves flagged values alone.
    /// </summary>
    protected bool _positionDirty = false;
    protected bool _velocityDirty = false;
    protected bool _scaleXDirty = false;
    protected bool _scaleYDirty = false;
    protected bool _rotationDirty = false;
    protected int _zOrder;
    protected bool _visible = true;
    protected bool _paused = false;
    protected bool _cascadeColorEnabled = false;
    protected bool _cascadeOpacityEnabled = false;
    protected Vector2 _size = Vector2.zero;
    protected Vector2 _anchorPoint = Vector2.zero;
    protected Color _color = Color.white;
    protected Color _displayColor = Color.white;
    Renderer _render;
    /// <summary>
    /// Kept sorted by ascending zOrder by reorderChild, with equal zOrders kept in insertion order.
    /// </summary>
    protected ExtendList<INode> _children = new ExtendList<INode>();
    /// <summary>
    /// Own visibility combined with every ancestor's, worked out in handleVisibleChanged.
    /// </summary>
    protected bool _actualVisible = true;

    bool _positionBegin;

    Transform _tf;
    int _layer;
    public bool renderExist;

    public INode _parent;
    string _title;

    /// <summary>
    /// When set, handleVisibleChanged checks ancestors even without a renderer. remove() resets it
    /// to false.
    /// </summary>
    protected bool _recursionVisible;

    Rigidbody2D _attachBody;

    /// <summary>
    /// Set by remove() so that repeated calls do nothing. onEnable clears it when the object is
    /// enabled again.
    /// </summary>
    bool _removeOver;

    protected virtual void Awake() {
        initialize();
    }

    void OnEnable() {
        onEnable();
    }

    protected virtual void Start() {

    }

    /// <summary>
    /// Unity's per-frame LateUpdate drives only the lateUpdate step. The other iterate methods are
    /// not called from this class.
    /// </summary>
    void LateUpdate() {
        iterateLateUpdate(Time.deltaTime);
    }

    void OnDisable() {
        onDisable();
    }

    void OnDestroy() {
        onDestroy();
    }

    public GameObject go {
        get {
            return gameObject;
        }
    }

    public Transform tf {
        get {
            return _tf;
        }
        private set {
            _tf = value;
            // tfExist mirrors whether tf is set. updateParameterByTransform checks it, and
            // onDestroy clears tf.
            tfExist = _tf != null;
        }
    }
    public bool tfExist {
        get;
        set;
    }
    public int layer {
        get {
            return _layer;
        }
        set {
            _layer = value;
            if (go == null) {
                Debug.LogError("CCNode.setLayer:this.go == null");
                return;
            }
            go.layer = _layer;
            // Each child's layer setter repeats this loop, so the whole subtree gets the layer.
            // The value is still stored when the GameObject is missing.
            for (int i = 0; i < childrenArray.Count(); i++) {
                childrenArray.ElementAt(i).layer = layer;
            }
        }
    }

    public object userData {
        get;
        set;
    }
    public INode parent {
        get {
            return _parent;
        }
        set {
            // The subtree is unlinked from the old parent's draw list before the parent changes
            // and linked into the new one afterwards; with no parent, either step returns at once.
            // _children is not touched here, because addChild fills it through the zOrder setter.
            removeSortingList();
            _parent = value;
            parentExist = _parent != null;
            addSortingList();
        }
    }
    public INode prev {
        get;
        set;
    }
    public INode next {
        get;
        set;
    }
    public bool parentExist {
        get;
        set;
    }

    public virtual float scale {
        set {
            // Writes straight to the Transform. The getter returns _scaleX even when scaleY has
            // since been set to something else.
            _scaleX = _scaleY = value;
            TransformSetter.setScale(tf, value);
        }
        get {
            return _scaleX;
        }
    }
    public virtual float scaleX {
        set {
            _scaleX = value;
            TransformSetter.setScaleX(tf, value);
        }
        get {
            return _scaleX;
        }
    }
    public virtual float scaleY {
        set {
            _scaleY = value;
            TransformSetter.setScaleY(tf, value);
        }
        get {
            return _scaleY;
        }
    }
    public virtual float rotation {
        set {
            _rotation = value;
            TransformSetter.setRotation(tf, value);
        }
        get {
            return _rotation;
        }
    }
    public virtual float radian {
        set {
            rotation = FloatConvert.toAngle(value);
        }
        get {
            return FloatConvert.toRadian(rotation);
        }
    }
    public virtual float alpha {
        set {
            if (_color.a == value) {
                return;
            }
            // Both alphas take the new value. When cascading is on, cascadeOpacityIfNeeded then
            // rescales the displayed alpha, and the children's, by the parent's displayed alpha.
            _displayColor.a = _color.a = value;
            cascadeOpacityIfNeeded();
            if (renderExist) {
                RendererSetter.setOpacity(render, _displayColor.a);
            }
        }
        get {
            return _color.a;
        }
    }
    public string title {
        get {
            return _title;
        }
        set {
            _title = value;
            // A null title hashes to 0. getChild compares these cached hashes, not the strings.
            titleHashCode = _title == null ? 0 : _title.GetHashCode();
        }
    }
    public int titleHashCode {
        get;
        set;
    }

    public string zLayer {
        get {
            return _zLayer;
        }
        set {
            _zLayer = value;
            if (renderExist) {
                render.sortingLayerName = _zLayer;
            }
        }
    }
    public int zOrder {
        get {
            return _zOrder;
        }
        set {
            _zOrder = value;
            if (parentExist) {
                // With a parent, 0 means inherit: a parent at zOrder 5 and a child set to 0 stores
                // 5. A parent at 0 leaves the child at 0.
                if (_zOrder == 0) {
                    _zOrder = parent.zOrder;
                }
            }
            if (renderExist) {
                render.sortingOrder = _zOrder;
            }
            if (parentExist) {
                // Re-sorts this node within the parent's _children. The subtree is then unlinked
                // and relinked at the place its new zOrder gives in the draw list.
                parent.reorderChild(this);
            }
            removeSortingList();
            addSortingList();
        }
    }
    public virtual bool visible {
        get {
            return _visible;
        }
        set {
            if (_visible == value) {
                return;
            }
            _visible = value;
            handleVisibleChanged();
        }
    }

    public bool paused {
        get {
            // True if this node or any ancestor is paused. The walk stops at the first paused
            // ancestor.
            bool ret = _paused;
            if (!_paused) {
                INode node = this;
                while (node.parentExist) {
                    node = node.parent;
                    if (node.paused) {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }
        set {
            if (_paused == value) {
                return;
            }
            _paused = value;
        }
    }

    public float x {
        get {
            return _xy.x;
        }
        set {
            xy = new Vector2(value, _xy.y);
        }
    }
    public float y {
        get {
            return _xy.y;
        }
        set {
            xy = new Vector2(_xy.x, value);
        }
    }

    public virtual Vector2 xy {
        get {
            return _xy;
        }
        set {
            _xy = value;
            TransformSetter.setXY(tf, value);
        }
    }

    public virtual bool cascadeColorEnabled {
        set {
            _cascadeColorEnabled = value;
            cascadeColorIfNeeded();
        }
        get {
            return _cascadeColorEnabled;
        }
    }
    public virtual bool cascadeOpacityEnabled {
        set {
            _cascadeOpacityEnabled = value;
            cascadeOpacityIfNeeded();
        }
        get {
            return _cascadeOpacityEnabled;
        }
    }
    public virtual Vector2 size {
        set {
            if (_size == value) {
                return;
            }
            _size = value;
            handleContentSizeChanged();
        }
        get {
            return _size;
        }
    }
    public Rect boundingBox {
        get;
    }

    public Renderer render {
        get {
            return _render;
        }
        set {
            _render = value;
            renderExist = _render != null;
        }
    }
    public Color color {
        get {
            return _color;
        }
        set {
            // Only RGB changes here. Both alphas keep their values, so the alpha of the value
            // passed in is ignored.
            _color = new Color(value.r, value.g, value.b, _color.a);
            _displayColor = new Color(value.r, value.g, value.b, _displayColor.a);
            cascadeColorIfNeeded();
            handleColorChanged();
        }
    }
    public Color displayColor {
        get {
            return _displayColor;
        }
    }
    public Vector2 anchorPoint {
        get {
            return _anchorPoint;
        }
        set {
            if (_anchorPoint == value) {
                return;
            }
            _anchorPoint = value;
            handleAnchorPointChanged();
        }
    }

    public virtual Vector2 velocity {
        get {
            return _velocity;
        }
        set {
            if (_velocity == value) {
                return;
            }
            _velocity = value;
            _velocityDirty = true;
        }
    }
    public IEnumerable<INode> childrenArray {
        get {
            if (_children.Count == 0) {
                yield break;
            }
            INode[] childrenArray = _children.ToArray;
            for (int i = 0; i < childrenArray.Length; i++) {
                yield return childrenArray[i];
            }
        }
    }
    public Rigidbody2D attachBody {
        get {
            return _attachBody;
        }
        set {
            _attachBody = value;
            attachBodyExist = _attachBody != null;
        }
    }
    public bool attachBodyExist {
        get;
        set;
    }

    public void initialize() {
        tf = gameObject.transform;
    }
    public virtual void onEnable() {
        _removeOver = false;
        userData = null;
        // Resets the Transform through TransformSetter, then reloads every cached field from it so
        // the cache matches.
        TransformSetter.setPosition(tf, Vector3.zero);
        TransformSetter.setScale(tf, new Vector3(1.0f, 1.0f, 1.0f));
        TransformSetter.setRotation(tf, 0.0f);
        updateParameterByTransform(false);
    }
    public virtual void onDisable() {
        userData = null;
    }
    public virtual void onDestroy() {
        // Clearing tf and render also clears tfExist and renderExist, so renderExist-guarded code
        // skips the renderer and updateParameterByTransform returns early.
        tf = null;
        render = null;
    }
    public void cascadeOpacityIfNeeded() {
        if (_cascadeOpacityEnabled) {
            // The parent's displayed alpha counts only when the parent cascades too. Otherwise 1
            // is used, and displayed alpha equals own alpha.
            float parentOpacity = 1.0f;
            if (parentExist) {
                if (parent.cascadeOpacityEnabled) {
                    parentOpacity = parent.displayColor.a;
                }
            }
            updateDisplayedOpacity(parentOpacity);
        }
    }
    public void updateDisplayedOpacity(float parentOpacity) {
        // Multiplies own alpha by the parent's: own 0.5 under a parent displaying 0.8 gives 0.4.
        // That 0.4 is passed to each child, whatever the child's own cascade flag.
        _displayColor.a = _color.a * parentOpacity;
        if (_children.Count > 0) {
            foreach (INode child in childrenArray) {
                child.updateDisplayedOpacity(_displayColor.a);
            }
        }
        if (renderExist) {
            RendererSetter.setOpacity(render, _displayColor.a);
        }
    }

    public void cascadeColorIfNeeded() {
        if (_cascadeColorEnabled) {
            Color parentColor = Color.white;
            if (parentExist) {
                if (parent.cascadeColorEnabled) {
                    parentColor = parent.displayColor;
                }
            }
            updateDisplayedColor(parentColor);
        }
    }
    public void updateDisplayedColor(Color parentColor) {
        // Per-channel product, for example own red 0.5 under a parent displaying red 0.6 gives
        // 0.3. Each child then receives this node's displayColor.
        _displayColor.r = _color.r * parentColor.r;
        _displayColor.g = _color.g * parentColor.g;
        _displayColor.b = _color.b * parentColor.b;
        if (_children.Count > 0) {
            foreach (INode child in childrenArray) {
                child.updateDisplayedColor(_displayColor);
            }
        }
    }

    public virtual void handleZLayerChanged() {

    }
    public virtual void handleVisibleChanged() {
        // Without a renderer or _recursionVisible, ancestors are not checked and actual visibility
        // is just the node's own flag.
        _actualVisible = _visible;
        if (renderExist || _recursionVisible) {
            if (_visible) {
                _actualVisible = true;
                // Visible only if every ancestor is visible too. The first hidden ancestor ends
                // the walk.
                INode node = this;
                while (node.parentExist) {
                    node = node.parent;
                    if (!node.visible) {
                        _actualVisible = false;
                        break;
                    }
                }
            } else {
                _actualVisible = false;
            }
            if (renderExist) {
                render.enabled = _actualVisible;
            }
        }
        if (_children.Count > 0) {
            // Children are always revisited, because their actual visibility depends on this
            // node's.
            foreach (INode child in childrenArray) {
                child.handleVisibleChanged();
            }
        }
    }

    public virtual void handleContentSizeChanged() {

    }
    public virtual void handleColorChanged() {

    }
    public virtual void handleAnchorPointChanged() {

    }

    public void addChild(INode child) {
        addChild(child, zLayer, child.zOrder);
    }
    public void addChild(INode child, int z) {
        addChild(child, zLayer, z);
    }
    public void addChild(INode child, string layer, int z) {
        addChild(child, layer, z, child.title);
    }

    public void addChild(INode child, int z, string name) {
        addChild(child, zLayer, z, name);
    }
    public void addChild(INode child, string layer, int z, string name) {
        // The order matters here. Setting parent links the draw list, and the later zOrder set
        // puts the child in _children (reorderChild) and relinks it once its real z is known.
        child.tf.SetParent(tf, false);
        child.parent = this;
        child.title = name;
        child.zLayer = layer;
        child.zOrder = z;
        // The child's subtree takes this node's layer. The enter callbacks run last, once the
        // child is fully placed.
        child.layer = _layer;
        child.onEnter();
        child.onEnterTransitionDidFinish();
    }
    public void reorderChild(INode child) {
        // Removes the child, then reinserts it after the last child whose zOrder is at most its
        // own, scanning from the end. For zOrders [1,3,7] and a child at 3, the index is 2, giving
        // [1,3,3,7]. An empty list, or one where all zOrders are larger, gives index 0.
        _children.Remove(child);
        int index = 0;
        for (int i = _children.Count - 1; i >= 0; i--) {
            if (_children[i].zOrder <= child.zOrder) {
                index = i + 1;
                break;
            }
        }
        _children.Insert(index, child);
    }

    public void remove() {
        // Guards against running twice, for example when cleanup reaches a node that is already
        // removed.
        if (_removeOver) {
            return;
        }
        _removeOver = true;
        // Title, alpha, visibility and the renderer are reset before despawning, so the despawned
        // object keeps default state.
        title = null;
        alpha = 1.0f;
        visible = true;
        _actualVisible = true;
        _recursionVisible = false;
        if (renderExist) {
            render.enabled = true;
        }
        INodeAction.stopAllActions(this);
        // this != null uses Unity's overloaded equality, which is false once the object has been
        // destroyed.
        if (this != null && gameObject != null && TrashMan.instance != null) {
            TrashMan.despawn(gameObject);
        }
    }
    public virtual void removeFromParent() {
        removeFromParentAndCleanup(true);
    }
    public void removeFromParentAndCleanup(bool cleanup) {
        // With a parent, the parent detaches this node. Without one, its children are removed and
        // the node itself is despawned.
        if (parentExist) {
            parent.removeChild(this, cleanup);
        } else {
            removeAllChildren();
            remove();
        }
    }
    public void removeChild(INode child) {
        removeChild(child, true);
    }
    public void removeChild(INode child, bool cleanup) {
        if (child == null) {
            return;
        }
        detachChild(child, cleanup);
    }
    public void removeChildByName(string name) {
        removeChildByName(name, true);
    }
    public void removeChildByName(string name, bool cleanup) {
        INode child = getChild(name);
        if (child == null) {
            Debug.Log("cocos2d: removeChildByName: child not found!");
            return;
        }
        removeChild(child, cleanup);
    }
    public void removeAllChildren() {
        removeAllChildrenWithCleanup(true);
    }
    public void removeAllChildrenWithCleanup(bool cleanup) {
        if (_children.Count == 0) {
            return;
        }
        // Each child gets its exit callbacks and, if cleanup is set, is despawned; parent = null
        // unlinks it from the draw list. _children is cleared only after the loop.
        foreach (INode child in childrenArray) {
            child.onExitTransitionDidStart();
            child.onExit();
            if (cleanup) {
                child.cleanup();
            }
            child.parent = null;
        }
        _children.Clear();
    }
    public void detachChild(INode child, bool doCleanup) {
        // Exit callbacks run before cleanup, which despawns the child's whole subtree.
        child.onExitTransitionDidStart();
        child.onExit();
        if (doCleanup) {
            child.cleanup();
        }
        child.parent = null;
        // Drops every child that no longer has a parent, which includes the one just detached.
        _children.RemoveAll(x => !x.parentExist);
    }

    void INode.cleanup() {
        // Cleans the subtree depth-first, children first, then unlinks and despawns this node.
        if (_children.Count > 0) {
            foreach (INode child in childrenArray) {
                child.cleanup();
            }
            _children.Clear();
        }
        parent = null;
        remove();
    }
    INode INode.getChildByName(string name, INode root) {
        // Depth-first search in _children order. The root itself is never matched, so the first
        // matching descendant is returned.
        if (this != root && StringConvert.equals(title, name)) {
            return this;
        }
        if (_children.Count == 0) {
            return null;
        }
        foreach (INode child in childrenArray) {
            INode ret = child.getChildByName(name, root);
            if (ret != null) {
                return ret;
            }
        }
        return null;
    }
    INode INode.getChildByHash(int nameHashCode, INode root) {
        // Same search as getChildByName, but comparing cached title hashes.
        if (this != root && titleHashCode.Equals(nameHashCode)) {
            return this;
        }
        if (_children.Count == 0) {
            return null;
        }
        foreach (INode child in childrenArray) {
            INode ret = child.getChildByHash(nameHashCode, root);
            if (ret != null) {
                return ret;
            }
        }
        return null;
    }
    public INode getChild(string name, bool isRecursive = false) {
        // The name is hashed and compared with titleHashCode. A non-recursive lookup checks direct
        // children only; a recursive one searches the whole subtree below this node.
        return ((INode)this).getChild(name.GetHashCode(), isRecursive);
    }
    INode INode.getChild(int nameHashCode, bool isRecursive) {
        if (isRecursive) {
            return ((INode)this).getChildByHash(nameHashCode, this);
        }
        if (_children.Count == 0) {
            return null;
        }
        foreach (INode child in childrenArray) {
            if (child.titleHashCode.Equals(nameHashCode)) {
                return child;
            }
        }
        return null;
    }

    public Vector2 convertToNodeSpace(float x, float y) {
        return convertToNodeSpace(new Vector2(x, y));
    }
    public Vector2 convertToNodeSpace(Vector2 vector) {
        return TransformConvert.convertToNodeSpace(tf, vector);
    }
    public Vector2 convertToWorldSpace(float x, float y) {
        return convertToWorldSpace(new Vector2(x, y));
    }
    public Vector2 convertToWorldSpace(Vector2 vector) {
        return TransformConvert.convertToWorldSpace(tf, vector);
    }
    public Vector2 transformPoint(Vector2 pt, GObject targetNode) {
        // Converts pt from this node's space to world space, then into the target's space.
        return FairyGUIConvert.convertToNodeSpace(targetNode, convertToWorldSpace(pt));
    }
    public Vector2 transformPoint(Vector2 pt, INode targetNode) {
        return targetNode.convertToNodeSpace(convertToWorldSpace(pt));
    }

    public int childrenCount {
        get {
            // Counts all descendants, not just direct children: two children, one of which has one
            // child, gives 2 + 1 = 3.
            int count = _children.Count;
            if (count > 0) {
                foreach (INode child in childrenArray) {
                    count += child.childrenCount;
                }
            }
            return count;
        }
    }

    public void addSortingList() {
        if (!parentExist) {
            return;
        }
        // A node's subtree occupies a contiguous run of the draw list, starting at the node
        // itself. getSortingList returns the two ends of that run.
        INode first = null, last = null;
        getSortingList(out first, out last);
        INode targetNode = null;
        // Finds the last sibling other than this node whose zOrder is at most this one; the walk
        // stops at the first larger zOrder. With equal zOrders, this node goes after the existing
        // siblings.
        IEnumerator<INode> e = parent.childrenArray.GetEnumerator();
        while (e.MoveNext()) {
            if (e.Current != this) {
                if (e.Current.zOrder > zOrder) {
                    break;
                }
                targetNode = e.Current;
            }
        }
        INode prev = null, next = null;
        // With no such sibling, the subtree goes right after the parent. Otherwise it goes after
        // the last node of that sibling's subtree, so the sibling's descendants stay together.
        if (targetNode == null) {
            targetNode = parent;
            prev = targetNode;
            next = targetNode.next;
        } else {
            INode targetFirst = null, targetLast = null;
            targetNode.getSortingList(out targetFirst, out targetLast);
            prev = targetLast;
            next = targetLast.next;
        }
        if (prev != null) {
            prev.next = first;
        }
        if (first != null) {
            first.prev = prev;
        }
        if (next != null) {
            next.prev = last;
        }
        if (last != null) {
            last.next = next;
        }
        SingletonData<BattleUtils>.Instance.zOrderDirty = true;
    }
    public void removeSortingList() {
        if (!parentExist) {
            return;
        }
        INode first = null, last = null;
        getSortingList(out first, out last);
        // Joins the nodes on either side of the run and clears the run's outer links. This leaves
        // the subtree as a detached chain that addSortingList can splice back in.
        INode prev = (first == null) ? null : first.prev;
        INode next = (last == null) ? null : last.next;
        if (prev != null) {
            prev.next = next;
        }
        if (next != null) {
            next.prev = prev;
        }
        if (first != null) {
            first.prev = null;
        }
        if (last != null) {
            last.next = null;
        }
        SingletonData<BattleUtils>.Instance.zOrderDirty = true;
    }
    public void getSortingList(out INode first, out INode last) {
        first = last = null;
        // Walks next childrenCount + 1 times from this node. With 3 descendants, first is this
        // node and last is the node reached after 3 steps. This relies on the subtree being
        // contiguous in the list.
        int count = childrenCount + 1;
        INode node = this;
        for (int i = 0; i < count; i++) {
            if (i == 0) {
                first = node;
            }
            if (i == count - 1) {
                last = node;
            }
            if (node != null) {
                node = node.next;
            }
        }
    }
    public virtual void updateSortingList(ref int sortingOrder) {
        // Nodes with a renderer take the running counter and advance it; others leave it
        // unchanged. A counter of 10 gives this renderer order 10 and leaves 11.
        if (renderExist) {
            render.sortingOrder = sortingOrder;
            sortingOrder = sortingOrder + 1;
        }
    }

    /// <summary>
    /// The enter and exit callbacks only forward to children, so an override that skips base stops
    /// the call from reaching descendants.
    /// </summary>
    public virtual void onEnter() {
        if (_children.Count == 0) {
            return;
        }
        foreach (INode child in childrenArray) {
            child.onEnter();
        }
    }
    public virtual void onEnterTransitionDidFinish() {
        if (_children.Count == 0) {
            return;
        }
        foreach (INode child in childrenArray) {
            child.onEnterTransitionDidFinish();
        }
    }
    public virtual void onExitTransitionDidStart() {
        if (_children.Count == 0) {
            return;
        }
        foreach (INode child in childrenArray) {
            child.onExitTransitionDidStart();
        }
    }
    public virtual void onExit() {
        if (_children.Count == 0) {
            return;
        }
        foreach (INode child in childrenArray) {
            child.onExit();
        }
    }

    public float ScaleX {
        set {
            _scaleX = value;
            // Writes at once and clears the pending dirty flag.
            _scaleXDirty = false;
            TransformSetter.setScaleX(tf, value);
        }
    }

    public void iterateActualUpdate(float dt) {
        actualUpdate(dt);
    }
    public void actualUpdate(float dt) {
        // Position is written here only without a Rigidbody2D. Attached nodes get their position
        // in fixedUpdate through the body.
        if (_positionDirty) {
            if (!attachBodyExist) {
                TransformSetter.setXY(tf, _xy);
                _positionDirty = false;
            }
        }
        if (_scaleXDirty) {
            TransformSetter.setScaleX(tf, _scaleX);
            _scaleXDirty = false;
        }
        if (_scaleYDirty) {
            TransformSetter.setScaleY(tf, _scaleY);
            _scaleYDirty = false;
        }
        if (_rotationDirty) {
            TransformSetter.setRotation(tf, _rotation);
            _rotationDirty = false;
        }
    }
    public void iterateBeginUpdate(float dt) {
        beginUpdate(dt);
    }
    public void iterateUpdate(float dt) {
        update(dt);
    }
    public void iterateMidUpdate(float dt) {
        midUpdate(dt);
    }
    public void iterateFixedUpdate(float dt) {
        fixedUpdate(dt);
    }
    public void iterateLateUpdate(float dt) {
        lateUpdate(dt);
    }

    public virtual void beginUpdate(float dt) {
        // Reloads cached values from the Transform, skipping any that are dirty so pending writes
        // are not lost.
        updateParameterByTransform(true);
    }
    public virtual void update(float dt) {

    }
    public virtual void midUpdate(float dt) {

    }
    public virtual void fixedUpdate(float dt) {
        // Rigidbody2D works in world space, so _xy, held in parent space, goes through the
        // parent's convertToWorldSpace, and velocity goes through the parent's TransformVector.
        // This reads parent, so an attached body needs a parent.
        if (_positionDirty) {
            if (attachBodyExist) {
                attachBody.position = parent.convertToWorldSpace(_xy);
                _positionDirty = false;
            }
        }
        if (_velocityDirty) {
            if (attachBodyExist) {
                attachBody.velocity = parent.tf.TransformVector(_velocity);
                _velocityDirty = false;
            }
        }
    }
    public virtual void lateUpdate(float dt) {

    }

    /// <summary>
    /// With relyDirty true, dirty fields are kept. With false, all cached fields are overwritten,
    /// as onEnable does after its reset.
    /// </summary>
    void updateParameterByTransform(bool relyDirty = false) {
        if (!tfExist) {
            return;
        }
        if (relyDirty) {
            if (!_positionDirty) {
                _xy = TransformGetter.getXY(tf);
            }
            Vector3 tfscale = TransformGetter.getScale(tf);
            if (!_scaleXDirty) {
                _scaleX = tfscale.x;
            }
            if (!_scaleYDirty) {
                _scaleY = tfscale.y;
            }
            if (!_rotationDirty) {
                _rotation = TransformGetter.getRotation(tf);
            }
        } else {
            _xy = TransformGetter.getXY(tf);
            Vector3 tfscale = TransformGetter.getScale(tf);
            _scaleX = tfscale.x;
            _scaleY = tfscale.y;
            _rotation = TransformGetter.getRotation(tf);
        }
    }

}
