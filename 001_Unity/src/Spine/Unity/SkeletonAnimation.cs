/*
 * Plays Spine skeleton animations and also makes the component a node in a parent/child scene
 * tree, with z-ordered children, cascading colour and opacity, visibility, pausing and a linked
 * sorting list. The run* helpers build DOTween sequences, on the FairyGUI graph or on this node,
 * that start animations on track 0 at set times and then remove, hide or keep the object.
 * Update(float) advances the AnimationState each frame, applies it to the skeleton and raises the
 * UpdateLocal, UpdateWorld and UpdateComplete events. Node properties cache their values in fields
 * and write them to the Transform. beginUpdate reads them back unless a dirty flag holds a pending
 * value, and actualUpdate and fixedUpdate write those pending values out. Awake must run
 * initialize before any Transform-based property is used, and Initialize must create state before
 * any animation call.
 */
using FairyGUI;
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity.Modules;
using Spine.Unity.Modules.AttachmentTools;
using UObject = UnityEngine.Object;

namespace Spine.Unity {

	/// <summary>A Unity Component that plays Spine animations and acts as a scene node.</summary>
	[ExecuteInEditMode]
	[AddComponentMenu("Spine/SkeletonAnimation")]
	[HelpURL("http://esotericsoftware.com/spine-unity-documentation#Controlling-Animation")]
	public class SkeletonAnimation : SkeletonRenderer, INode, INodeSetter, ISkeletonAnimation, IAnimationStateComponent {

        public SaWrapper wrapper;
        /// <summary>
        /// FairyGUI graph that the graph-based run* sequences target, show, hide and remove;
        /// onDestroy clears it.
        /// </summary>
        public GGraph graph;

        public bool ownsSkeletonData;

        /// <summary>
        /// Cached local position. The xy setter writes it to the Transform at once; actualUpdate,
        /// or fixedUpdate when a Rigidbody2D is attached, writes it while _positionDirty is set.
        /// </summary>
        protected Vector2 _xy = Vector2.zero;
        /// <summary>
        /// Velocity in the parent's local space; fixedUpdate hands it to attachBody only while
        /// _velocityDirty is set.
        /// </summary>
        protected Vector2 _velocity = Vector2.zero;
        protected float _scaleX = 1;
        protected float _scaleY = 1;
        protected float _rotation = 0;
        /// <summary>
        /// Sorting layer name that is copied to the renderer whenever zLayer is set.
        /// </summary>
        protected string _zLayer = "0";
        protected int _zOrder = 0;
        protected bool _visible = true;
        protected bool _paused = false;
        protected Vector2 _size = Vector2.zero;

        protected Vector2 _anchorPoint = Vector2.zero;
        /// <summary>
        /// _color is this node's own colour; _displayColor is that colour multiplied by the
        /// parent's display colour when cascading is on, and _displayColor is the value written to
        /// the skeleton.
        /// </summary>
        protected Color _color = Color.white;
        protected Color _displayColor = Color.white;

        protected bool _cascadeColorEnabled = false;
        protected bool _cascadeOpacityEnabled = false;

        /// <summary>
        /// While one of these flags is set, beginUpdate keeps the cached value instead of reading
        /// it from the Transform. actualUpdate or fixedUpdate then writes the value out and clears
        /// the flag.
        /// </summary>
        protected bool _positionDirty = false;
        protected bool _velocityDirty = false;
        protected bool _scaleXDirty = false;
        protected bool _scaleYDirty = false;
        protected bool _rotationDirty = false;

        private Renderer _render;
        private bool _positionBegin = false;
        private Transform _tf;
        private int _layer;
        /// <summary>
        /// Kept equal to render != null by the render setter, so callers test a bool.
        /// </summary>
        public bool renderExist;

        public INode _parent;
        private string _title;
        /// <summary>
        /// Direct children, kept in ascending zOrder by reorderChild; addSortingList depends on
        /// this order to stop at the first higher sibling.
        /// </summary>
        protected ExtendList<INode> _children = new ExtendList<INode>();

        /// <summary>
        /// When a body is set, position and velocity go to the Rigidbody2D in fixedUpdate and not
        /// to the Transform in actualUpdate.
        /// </summary>
        private Rigidbody2D _attachBody;

        /// <summary>
        /// Multiplies every frame delta in Update(float); 0.5 plays at half speed and 0 freezes the
        /// animation.
        /// </summary>
        public float timeScale = 1f;

        /// <summary>
        /// Makes remove() run once per activation; onEnable clears it so a reused instance can be
        /// removed again.
        /// </summary>
        private bool _removeOver = false;
        /// <summary>
        /// Created in Initialize from the data asset's AnimationStateData; it is null until then,
        /// and every play and clear call uses it.
        /// </summary>
        public AnimationState state;
        // ---用来播放列表中的动画
        public void runSeriesAnimation(string[] list)
        {
            // Default overload: no delay, and the graph is not hidden first.
            runSeriesAnimation(list, 0, false);
        }
        // ---用来播放列表中的动画
        public void runSeriesAnimation(string[] list, float delay, bool show)
        {
            // Stops the previous "Animate" sequence on the graph, so an older series cannot keep
            // switching track 0 under the new one.
            FairyGUIAction.stopActionByTag(graph, "Animate");
            Sequence seq = FairyGUIAction.CreateSequence(graph, true);
            seq.SetId("Animate");
            if (!FloatConvert.isZero(delay))
            {
                seq.AppendInterval(delay);
            }
            if (show)
            {
                // Hides the graph until the sequence reaches the show callback, so the graph
                // appears only after the delay, when the first animation starts.
                graph.visible = false;
                seq.AppendCallback(FairyGUIAction.showCallBack(graph));
            }
            int i = 0;
            //大循环
            foreach (string key in list)
            {
                // Only the last name loops. For ["in", "idle"], "in" plays once and the sequence
                // waits its Duration; "idle" then loops, and the sequence ends with it still
                // looping.
                bool loop = i == (list.Length - 1);
                // key and loop are new locals on each pass, so each callback plays its own name.
                seq.AppendCallback(() => setAnimationForTrack(0, key, loop));
                if (!loop)
                {
                    // The wait equals the animation's own length, so the next name starts when
                    // this one finishes.
                    Spine.Animation animation = this.skeleton.Data.FindAnimation(key);
                    seq.AppendInterval(animation.Duration);
                }
                i++;
            }
        }
        public float runRemoveActionByAnimationAsINode(string name)
        {
            return runRemoveActionByAnimationAsINode(name, 0, false);
        }
        // ---暂时不使用SpineGraph的DoTween，节省内存
        public float runRemoveActionByAnimationAsINode(string name, float delay, bool show)
        {
            Spine.Animation animation = this.skeleton.Data.FindAnimation(name);
            // An unknown name returns 0 at once and leaves any running "Animate" sequence alone.
            if (animation == null)
            {
                return 0f;
            }
            INodeAction.stopActionByTag(this, "Animate");
            Sequence seq = DOTween.Sequence();
            seq.SetTarget(this);
            // SetRecyclable lets DOTween reuse the sequence instance after it is killed.
            seq.SetRecyclable(true);
            seq.SetId("Animate");
            if (!FloatConvert.isZero(delay))
            {
                seq.AppendInterval(delay);
            }
            if (show)
            {
                this.visible = false;
                seq.AppendCallback(() => { this.visible = true; });
            }
            seq.AppendCallback(() => { setAnimationForTrack(0, name, false); });
            seq.AppendInterval(animation.Duration);
            // Removes the node through removeFromParent, which detaches it from its parent or,
            // with no parent, cleans up its children and calls remove().
            seq.OnComplete(() => { removeFromParent(); });
            // Example: Duration 1.2 and delay 0.3 return 1.5, which is when removal happens.
            return animation.Duration + delay;
        }
        // ---兼容老模式
        public float runRemoveActionByAnimation(string name, bool removeGraph = true)
        {
            return runRemoveActionByAnimation(name, 0, false, removeGraph);
        }
        // ---兼容老模式
        public float runRemoveActionByAnimation(string name, float delay, bool show, bool removeGraph = true)
        {
            Spine.Animation animation = this.skeleton.Data.FindAnimation(name);
            if (animation == null)
            {
                return 0f;
            }
            FairyGUIAction.stopActionByTag(graph, "Animate");
            Sequence seq = FairyGUIAction.CreateSequence(graph, true);
            seq.SetId("Animate");
            if (!FloatConvert.isZero(delay))
            {
                seq.AppendInterval(delay);
            }
            if (show)
            {
                graph.visible = false;
                seq.AppendCallback(FairyGUIAction.showCallBack(graph));
            }
            seq.AppendCallback(() => { setAnimationForTrack(0, name, false); });
            seq.AppendInterval(animation.Duration);
            // With removeGraph true, the graph is removed through the FairyGUIAction callback.
            // With false, only its native object is cleared, and the graph stays where it is.
            if (removeGraph)
            {
                seq.OnComplete(FairyGUIAction.removeCallBack(graph));
            }
            else
            {
                seq.OnComplete(() => { graph.SetNativeObject(null); });
            }
            return animation.Duration + delay;
        }
        /// <summary>
        /// Fades the graph alpha to 0 over duration, waits one more duration, then removes the
        /// graph; 0.5 finishes fading at 0.5 and removes it at 1.0. This sequence gets no "Animate"
        /// id.
        /// </summary>
        public void runRemoveActionByFadeOut(float duration)
        {
            //为了解决骨骼动画width不准(工具导出只需要与贴图大小一致)和导入和导出float转换的误差，采用淡出方式
            Sequence seq = FairyGUIAction.CreateSequence(graph, true);
            seq.Append(DOTween.To(() => { return graph.alpha; }, (float a) => { graph.alpha = a; }, 0, duration));
            seq.AppendInterval(duration);
            seq.OnComplete(FairyGUIAction.removeCallBack(graph));
        }
        /// <summary>
        /// 动画序列
        /// </summary>
        /// <param name="list">动画名称列表</param>
        public void runRemoveActionBySeriesAnimation(string[] list)
        {
            // Each name plays once on track 0, in order, each after the previous one's Duration;
            // the graph is removed after the sum of all durations.
            Sequence seq = FairyGUIAction.CreateSequence(graph, true);
            foreach (string key in list)
            {
                seq.AppendCallback(() => setAnimationForTrack(0, key, false));
                Spine.Animation animation = this.skeleton.Data.FindAnimation(key);
                seq.AppendInterval(animation.Duration);
            }
            seq.OnComplete(FairyGUIAction.removeCallBack(graph));
        }

        public float runHideActionByAnimation(string name) {
            return runHideActionByAnimation(name, 0, false);
        }

        /// <summary>
        /// Same as runRemoveActionByAnimation, but at the end the graph is hidden through
        /// hideCallBack, not removed, so it can be shown again. Returns Duration plus delay, or 0
        /// for an unknown name.
        /// </summary>
        public float runHideActionByAnimation(string name, float delay, bool show) {
            Spine.Animation animation = this.skeleton.Data.FindAnimation(name);
            if (animation == null) {
                return 0f;
            }
            FairyGUIAction.stopActionByTag(graph, "Animate");
            Sequence seq = FairyGUIAction.CreateSequence(graph, true);
            seq.SetId("Animate");
            if (!FloatConvert.isZero(delay)) {
                seq.AppendInterval(delay);
            }
            if (show) {
                graph.visible = false;
                seq.AppendCallback(FairyGUIAction.showCallBack(graph));
            }
            seq.AppendCallback(() => { setAnimationForTrack(0, name, false); });
            seq.AppendInterval(animation.Duration);
            seq.OnComplete(FairyGUIAction.hideCallBack(graph));
            return animation.Duration + delay;
        }

        /// <summary>
        /// base.Awake runs first; initialize then caches the Transform and the base class's
        /// meshRenderer, which every node property relies on.
        /// </summary>
        public override void Awake () {
			base.Awake();
			initialize();
		}

	    /// <summary>
	    /// Unity calls this after Awake, so tf is already cached when onEnable resets the
	    /// Transform.
	    /// </summary>
	    private void OnEnable () {
            onEnable();
		}

		/// <summary>
		/// Node cleanup runs before the base renderer's own disable work.
		/// </summary>
		public override void OnDisable () {
            onDisable();
            base.OnDisable();
        }

		public override void OnDestroy () {
            onDestroy();
			base.OnDestroy();
		}

		/// <summary>Returns the Slot with the specified attachment name assigned to it.</summary>
		/// <returns><c>null</c> when the attachment name is not found among attachments assigned to Slots in this skeleton.</returns>
		public Slot getSlotByAttachmentName (string attachmentName) {
            foreach (Slot s in skeleton.DrawOrder)
            {
                if (s.attachment != null)
                {
                    if (s.attachment.Name == attachmentName)
                    {
                        return s;
                    }
                }
            }
            return null;
        }

        /// <summary>Returns the Slot with the specified name.</summary>
        /// <returns><c>null</c> when no Slot in this skeleton has the name.</returns>
        public Slot getSlotByName(string slotName)
        {
            // Linear walk over the draw order by slot data name; the first match wins.
            foreach (Slot s in skeleton.DrawOrder)
            {
                if (s.data.name == slotName)
                {
                    return s;
                }
            }
            return null;
        }
        /// <summary>Returns bone position</summary>
        public Vector3 getBonePosition(GameObject t, string boneName)
        {
            // Returns Vector3.zero for an unknown bone, which cannot be told apart from a bone
            // that sits at the local origin.
            Bone bone = this.getBoneByName(boneName);
            if (bone == null)
            {
                return Vector3.zero;
            }
            return getBonePosition(t, bone);
        }
        /// <summary>Returns bone position</summary>
        public Vector3 getBonePosition(GObject t, string boneName)
        {
            Bone bone = this.getBoneByName(boneName);
            if (bone == null)
            {
                return Vector3.zero;
            }
            return getBonePosition(t, bone);
        }
        // ---获取骨骼的位置
        public Vector3 getBonePosition(GObject t, Bone bone)
        {
            Vector3 p = new Vector3( bone.WorldX, bone.WorldY);
            p = convertToWorldSpace(p);
            p = t.convertToNodeSpace(p);
            return p;
        }
        /// <summary>Returns bone position</summary>
        public Vector3 getBonePosition(GameObject t, Bone bone)
        {
            Vector3 p = new Vector3(bone.WorldX, bone.WorldY);
            p = convertToWorldSpace(p);
            p = GameObjectConvert.convertToNodeSpace(t, p);
            return p;
        }
        /// <summary>Returns bone scale</summary>
        public Vector2 getBoneScale(string boneName)
        {
            Bone bone = this.getBoneByName(boneName);
            if (bone == null)
            {
                return Vector2.zero;
            }
            return new Vector2(bone.ScaleX, bone.ScaleY);
        }
        // ---获取骨骼的绝对的缩放值
        public Vector2 getAbsBoneScale(string boneName)
        {
            Bone bone = this.getBoneByName(boneName);
            if (bone == null)
            {
                return Vector2.zero;
            }
            return new Vector2(Math.Abs(bone.ScaleX), Math.Abs(bone.ScaleY));
        }
        // ---获取骨骼的旋转值，角度
        public float getBoneRotation(string boneName)
        {
            Bone bone = this.getBoneByName(boneName);
            if (bone == null)
            {
                return 0f;
            }
            return bone.Rotation;
        }

        /// <summary>
        /// Centre of a region attachment: the attachment's X/Y offset, taken through the slot's
        /// bone into skeleton space. The slot's attachment must be a RegionAttachment, or the cast
        /// throws InvalidCastException.
        /// </summary>
        public Vector3 getRegionAttachmentPosition(Slot slot)
        {
            RegionAttachment region = (RegionAttachment)slot.attachment;
            float x, y;
            slot.bone.LocalToWorld(region.X, region.Y, out x, out y);
            return new Vector3(x, y);
        }

        /// <summary>
        /// Centre of the axis-aligned box around a mesh attachment's world vertices. Vertices
        /// spanning x 0..4 and y 2..6 give (2, 4). The slot's attachment must be a MeshAttachment.
        /// </summary>
        public Vector3 getMeshAttachmentPosition(Slot slot)
        {
            MeshAttachment mesh = (MeshAttachment)slot.attachment;
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            float[] vertices = new float[mesh.WorldVerticesLength + 1];
            mesh.ComputeWorldVertices(slot, vertices);
            // The vertex array holds interleaved x,y pairs, so the loop steps by 2.
            for (int i = 0; i < mesh.WorldVerticesLength; i += 2)
            {
                float x = vertices[i];
                float y = vertices[i + 1];

                minX = Mathf.Min(minX, x);
                minY = Mathf.Min(minY, y);
                maxX = Mathf.Max(maxX, x);
                maxY = Mathf.Max(maxY, y);
            }
            return new Vector3((maxX + minX) * 0.5f, (maxY + minY) * 0.5f);
        }
        /// <summary>Gets a Spine.Bone object from Spine.Skeleton.</summary>
        /// <returns><c>null</c> when the bone is not found.</returns>
        public Bone getBoneByName(string boneName)
        {
            return skeleton.FindBone(boneName);
        }
        // ---更改骨骼矩阵卡的旋转值
        public void setBoneRotation(Bone bone, float angle)
        {
            bone.Rotation = angle;
        }
        // ---更改骨骼矩阵卡的旋转值按照paper的坐标系
        public void setBoneRotationByTargetNode(Bone bone, GObject targetNode, Vector2 targetPos, float minAngle = -90, float maxAngle = 90)
        {
            bone.Rotation = this.getBoneRotationByTargetNode(bone, targetNode, targetPos, minAngle, maxAngle);
        }
        // ---获取骨骼角度K遍数值
        public float getBoneRotationByTargetNode(Bone bone, GObject targetNode, Vector2 targetPos, float minAngle = -90, float maxAngle = 90)
        {
            Vector2 worldTarget = FairyGUIConvert.convertToWorldSpace(targetNode.parent, targetPos);
            Vector2 target = convertToNodeSpace(worldTarget);
            Vector2 bonePosition = new Vector2(bone.WorldX, bone.WorldY);
            float direction = bonePosition.radian(target);
            Vector3 boneCenter = bonePosition;
            Vector3 directionPoint = new Vector3(boneCenter.x + Mathf.Cos(direction), boneCenter.y + Mathf.Sin(direction), boneCenter.z);
            float radianFromUp = boneCenter.radian(Mathf.Cos(FC.PI_2), Mathf.Sin(FC.PI_2), directionPoint);
            // s is 1, so s / |s| is 1 and only the trailing * -1 changes the sign.
            float s = 1;
            return Mathf.Clamp((90f - radianFromUp.toAngle()) * s / Mathf.Abs(s) * -1, maxAngle * -1, minAngle * -1);
        }

        public GameObject go {
            get { return gameObject; }
        }
        /// <summary>
        /// The setter keeps tfExist in step with the cached Transform.
        /// </summary>
        public Transform tf {
            get { return _tf; }
            private set {
                _tf = value;
                tfExist = _tf != null;
            }
        }
        public bool tfExist { get; set; }
        /// <summary>
        /// 物理层级 0-32
        /// </summary>
        public int layer {
            get {
                return _layer;
            }
            set {
                _layer = value;
                go.layer = _layer;
                // add child->physical layer
                foreach (INode child in childrenArray) {
                    child.layer = layer;
                }
            }
        }
        public object userData { get; set; }
        public INode parent {
            get {
                return _parent;
            }
            // The old sorting-list run is unlinked while the old parent is still set, because
            // removeSortingList does nothing without a parent. The run is then relinked under the
            // new parent.
            set {
                removeSortingList();
                _parent = value;
                parentExist = _parent != null;
                addSortingList();
            }
        }
        /// <summary>
        /// prev and next link the flattened sorting list. Each node's run holds the node followed
        /// by all its descendants, so its run is childrenCount + 1 nodes long.
        /// </summary>
        public INode prev
        {
            get; set;
        }
        public INode next
        {
            get; set;
        }
        public bool parentExist { get; set; }
        public virtual float scale {
            get {
                return _scaleX;
            }
            // Sets both axes; the scale getter reports only _scaleX.
            set {
                _scaleX = _scaleY = value;
                TransformSetter.setScale(tf, value);
            }
        }
        public virtual float scaleX {
            get {
                return _scaleX;
            }
            set {
                _scaleX = value;
                TransformSetter.setScaleX(tf, value);
            }
        }
        public virtual float scaleY {
            get {
                return _scaleY;
            }
            set {
                _scaleY = value;
                TransformSetter.setScaleY(tf, value);
            }
        }
        public virtual float rotation {
            get {
                return _rotation;
            }
            set {
                _rotation = value;
                TransformSetter.setRotation(tf, value);
            }
        }
        /// <summary>
        /// Radian view of rotation, converted through the degree property.
        /// </summary>
        public virtual float radian {
            get {
                return rotation.toRadian();
            }
            set {
                rotation = value.toAngle();
            }
        }
        public virtual float alpha {
            get {
                return color.a;
            }
            // The early return compares _color.a. The value goes into both the own and the display
            // alpha; cascading may then replace the display alpha with own times parent before it
            // reaches Skeleton.A.
            set {
                if (_color.a == value)
                {
                    return;
                }
                _displayColor.a = _color.a = value;

                cascadeOpacityIfNeeded();
                //player
                Skeleton.A = _displayColor.a;
            }
        }
        public string title {
            get { return _title; }
            set {
                _title = value;
                // Caches the title's hash for getChild lookups; a null title hashes to 0.
                titleHashCode = _title == null ? 0 : _title.GetHashCode();
            }
        }
        public int titleHashCode { get; set; }
        public string zLayer {
            get {
                return _zLayer;
            }
            // Updates only the renderer's sorting layer; handleZLayerChanged is not called here.
            set {
                _zLayer = value;
                //sr
                if (renderExist) {
                    render.sortingLayerName = _zLayer;
                }
            }
        }
        public int zOrder {
            get {
                return _zOrder;
            }
            // Under a parent, 0 means "inherit": a parent at zOrder 5 turns 0 into 5. The parent's
            // _children is re-sorted before the sorting list is relinked, because addSortingList
            // walks that sorted list to find this node's slot.
            set {
                _zOrder = value;
                if (parentExist && _zOrder == 0) {
                    _zOrder = parent.zOrder;
                }
                //sr
                if (renderExist) {
                    render.sortingOrder = _zOrder;
                }
                if (parentExist) {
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
            // Only a real change reaches handleVisibleChanged, which also recomputes the children.
            set {
                if (_visible == value) {
                    return;
                }
                _visible = value;
                handleVisibleChanged();
            }
        }
        /// <summary>
        /// Reports paused if this node or any ancestor is paused; the setter changes only this
        /// node's own flag.
        /// </summary>
        public bool paused {
            get {
                bool ret = _paused;
                if (!ret) {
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
                // Goes through xy so the Transform is updated at once.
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
            get {
                return _cascadeColorEnabled;
            }
            // Turning cascading on at once recomputes this subtree's display colour from the
            // parent.
            set {
                _cascadeColorEnabled = value;
                cascadeColorIfNeeded();
            }
        }
        public virtual bool cascadeOpacityEnabled {
            get {
                return _cascadeOpacityEnabled;
            }
            set {
                _cascadeOpacityEnabled = value;
                cascadeOpacityIfNeeded();
            }
        }
        public virtual Vector2 size {
            get {
                return _size;
            }
            // handleContentSizeChanged does nothing here; subclasses can override it.
            set {
                if (_size == value) {
                    return;
                }
                _size = value;
                handleContentSizeChanged();
            }
        }
        public Rect boundingBox { get; }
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
                // Only RGB is taken from the new colour; both alphas are kept, and alpha is
                // changed only through the alpha property.
                _color = new Color(value.r, value.g, value.b, _color.a);
                _displayColor = new Color(value.r, value.g, value.b, _displayColor.a);

                // Cascading may overwrite _displayColor's RGB with own times parent before it is
                // written to the skeleton.
                cascadeColorIfNeeded();
                // player
                if (renderExist) {
                    Skeleton.R = _displayColor.r;
                    Skeleton.G = _displayColor.g;
                    Skeleton.B = _displayColor.b;
                }
            }
        }
        /// <summary>
        /// The effective colour after cascading; children multiply their own colour by this one.
        /// </summary>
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
            // Marks the velocity dirty; only fixedUpdate uses it, and only when a Rigidbody2D is
            // attached.
            set {
                if (_velocity == value) {
                    return;
                }
                _velocity = value;
                _velocityDirty = true;
            }
        }
        /// <summary>
        /// Yields the children in _children order, which is ascending zOrder, and yields nothing
        /// when there are none.
        /// </summary>
        public IEnumerable<INode> childrenArray {
            get {
                if (_children.Count == 0) {
                    yield break;
                }
                foreach (INode child in _children.ToArray) {
                    yield return child;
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
        public bool attachBodyExist { get; set; }
        /// <summary>
        /// Must run before any property that touches tf or render; Awake calls it.
        /// </summary>
        public void initialize() {
            tf = gameObject.transform;
            render = meshRenderer;
        }
        /// <summary>
        /// Prepares a reused instance. It clears the removal guard, puts the Transform at the
        /// origin with unit scale and zero rotation, then reloads the cached fields from the
        /// Transform so they match.
        /// </summary>
        public virtual void onEnable() {
            _removeOver = false;
            _positionBegin = false;
            userData = null;
            TransformSetter.setPosition(tf, Vector2.zero);
            TransformSetter.setScale(tf, Vector2.one);
            TransformSetter.setRotation(tf, 0);
            updateParameterByTransform();
        }
        public virtual void onDisable() {
            userData = null;
        }
        /// <summary>
        /// Drops the references; the setters also set tfExist and renderExist to false.
        /// </summary>
        public virtual void onDestroy() {
            graph = null;
            tf = null;
            render = null;
        }
        /// <summary>
        /// Does nothing unless this node cascades. The parent's display alpha is used only if the
        /// parent also cascades; otherwise the parent counts as 1.
        /// </summary>
        public void cascadeOpacityIfNeeded() {
            if (_cascadeOpacityEnabled) {
                float parentOpacity = 1.0f;
                if (parentExist) {
                    if (parent.cascadeOpacityEnabled) {
                        parentOpacity = parent.displayColor.a;
                    }
                }
                updateDisplayedOpacity(parentOpacity);
            }
        }
        /// <summary>
        /// Own 0.5 under a parent at 0.8 gives 0.4. Every child then gets 0.4 as its parent
        /// opacity, whether or not the child cascades, and the skeleton alpha is written even
        /// without a renderer.
        /// </summary>
        public void updateDisplayedOpacity(float parentOpacity) {
            this._displayColor.a = this._color.a * parentOpacity;
            if (_children.Count > 0) {
                foreach (INode child in this.childrenArray) {
                    child.updateDisplayedOpacity(this._displayColor.a);
                }
            }
            //player
            Skeleton.A = _displayColor.a;
        }
        /// <summary>
        /// Like cascadeOpacityIfNeeded, but for RGB; a parent that does not cascade counts as
        /// white.
        /// </summary>
        public void cascadeColorIfNeeded() {
            if (_cascadeColorEnabled) {
                var parentColor = Color.white;
                if (parentExist) {
                    if (parent.cascadeColorEnabled) {
                        parentColor = parent.displayColor;
                    }
                }
                updateDisplayedColor(parentColor);
            }
        }
        /// <summary>
        /// Multiplies each channel: own (1, 0.5, 0.5) under parent (0.5, 1, 1) gives (0.5, 0.5,
        /// 0.5). Children always get the result, and the skeleton RGB is written only when a
        /// renderer exists.
        /// </summary>
        public void updateDisplayedColor(Color parentColor) {
            _displayColor.r = _color.r * parentColor.r;
            _displayColor.g = _color.g * parentColor.g;
            _displayColor.b = _color.b * parentColor.b;
            if (_children.Count > 0) {
                foreach (INode child in childrenArray) {
                    child.updateDisplayedColor(_displayColor);
                }
            }
            //player
            if (renderExist) {
                Skeleton.R = _displayColor.r;
                Skeleton.G = _displayColor.g;
                Skeleton.B = _displayColor.b;
            }
        }
        public virtual void handleZLayerChanged() { }
        /// <summary>
        /// The renderer is enabled only if this node and every ancestor are visible. Children are
        /// then recomputed, so hiding an ancestor hides them without changing their own _visible
        /// flag.
        /// </summary>
        public virtual void handleVisibleChanged() {
            if (renderExist) {
                bool actualVisible = _visible;
                if (actualVisible) {
                    INode node = this;
                    while (node.parentExist) {
                        node = node.parent;
                        if (!node.visible) {
                            actualVisible = false;
                            break;
                        }
                    }
                }
                render.enabled = actualVisible;
            }
            if (_children.Count > 0) {
                foreach (INode child in childrenArray) {
                    child.handleVisibleChanged();
                }
            }
        }
        public virtual void handleContentSizeChanged() { }
        public virtual void handleColorChanged() { }
        public virtual void handleAnchorPointChanged() { }
        /// <summary>
        /// The overloads default the layer to this node's zLayer, z to the child's own zOrder and
        /// the name to the child's title.
        /// </summary>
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
            // worldPositionStays is false, so the child keeps its local position, rotation and
            // scale under the new Transform.
            child.tf.SetParent(tf, false);
            // The parent is assigned before zOrder, so a zOrder of 0 can take the parent's value
            // and sorting links are made under this node; the zOrder set puts the child in
            // _children (reorderChild).
            child.parent = this;
            child.title = name;
            child.zLayer = layer;
            child.zOrder = z;
            // The layer setter passes this node's physics layer down through the child's whole
            // subtree.
            child.layer = this._layer;
            child.onEnter();
            child.onEnterTransitionDidFinish();
        }
        /// <summary>
        /// Inserts the child after the last child whose zOrder is less than or equal to its own,
        /// scanning from the end. With [1, 3, 3, 5], a new 3 goes to index 3, after the existing
        /// 3s. When no child qualifies, it goes to index 0.
        /// </summary>
        public void reorderChild(INode child) {
            _children.Remove(child);
            int i = 0;
            for (int j = _children.Count - 1; j >= 0; j--) {
                if (_children[j].zOrder <= child.zOrder) {
                    i = j + 1;
                    break;
                }
            }
            _children.Insert(i, child);
        }
        /// <summary>
        /// Returns the instance to its reusable state and despawns it. Alpha, visibility and the
        /// renderer are reset, all tracks and the state are cleared, the skeleton returns to its
        /// setup pose and all node actions stop.
        /// </summary>
        public void remove()
        {
            // ---播放的动画需要回归初始状态
            if (_removeOver)
            {
                return;
            }
            _removeOver = true;
            alpha = 1.0f;
            visible = true;
            if (renderExist) {
                render.enabled = true;
            }
            //遍历所有的轨道，清除轨道
            // 重设动画状态
            clearTracks();
            state.Reset();
            if (skeleton != null)
            {
                skeleton.SetToSetupPose();
            }
            INodeAction.stopAllActions(this);
			// A destroyed Unity object compares equal to null, so despawning is skipped for
			// destroyed objects or when the TrashMan instance is missing.
			if(this != null && this.gameObject != null && TrashMan.instance != null)
			{
                TrashMan.despawn(this.gameObject);
            }
        }

        public virtual void removeFromParent() {
            removeFromParentAndCleanup(true);
        }

        /// <summary>
        /// With no parent, all children are cleaned up whatever cleanup says, and then this node is
        /// removed. With a parent, the parent detaches this node, and cleanup decides whether
        /// remove() runs.
        /// </summary>
        public void removeFromParentAndCleanup(bool cleanup) {
            if (parentExist == false) {
                removeAllChildren();
                remove();
            } else {
                parent.removeChild(this, cleanup);
            }
        }

        public void removeChild(INode child) {
            removeChild(child, true);
        }

        /// <summary>
        /// A null child is ignored.
        /// </summary>
        public void removeChild(INode child, bool cleanup) {
            if (child == null) {
                return;
            }
            detachChild(child, cleanup);
        }

        public void removeChildByName(string name) {
            removeChildByName(name, true);
        }

        /// <summary>
        /// Looks only among direct children, by the hash of the name; a miss is only logged.
        /// </summary>
        public void removeChildByName(string name, bool cleanup) {
            INode node = getChild(name);
            if (node == null) {
                Debug.Log("cocos2d: removeChildByName: child not found!");
            } else {
                removeChild(node, cleanup);
            }
        }

        public void removeAllChildren() {
            removeAllChildrenWithCleanup(true);
        }

        /// <summary>
        /// Each child gets its exit callbacks and optional cleanup. Setting parent to null unlinks
        /// its sorting run. The list is cleared once, after the loop.
        /// </summary>
        public void removeAllChildrenWithCleanup(bool cleanup) {
            if (_children.Count == 0) {
                return;
            }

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
            // IMPORTANT:
            //  -1st do onExit
            //  -2nd cleanup
            child.onExitTransitionDidStart();
            child.onExit();

            // If you don't do cleanup, the child's actions will not get removed.
            if (doCleanup) {
                child.cleanup();
            }

            // set parent nil at the end
            child.parent = null;

            // Drops every entry with no parent, not only this child, so any parentless entry left
            // in the list is also removed.
            _children.RemoveAll(x => x.parentExist == false);
        }

        /// <summary>
        /// Cleans the whole subtree from the bottom up. The parent is set to null, which unlinks
        /// the sorting run, before remove() resets and despawns the instance. Removing the entry
        /// from the parent's _children is left to detachChild.
        /// </summary>
        void INode.cleanup() {
            if (_children.Count > 0) {
                foreach (INode child in childrenArray) {
                    child.cleanup();
                }
                _children.Clear();
            }

            parent = null;
            remove();
        }

        /// <summary>
        /// Depth-first search by title. root itself is skipped, so a search never returns the node
        /// where it started.
        /// </summary>
        INode INode.getChildByName(string name, INode root) {
            if (!ReferenceEquals(this, root) && StringConvert.equals(title, name)) {
                return this;
            }
            if (_children.Count == 0) {
                return null;
            }
            foreach (INode child in childrenArray) {
                INode node = child.getChildByName(name, root);
                if (node != null) {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Same depth-first search, but compares cached title hashes instead of strings.
        /// </summary>
        INode INode.getChildByHash(int nameHashCode, INode root) {
            if (!ReferenceEquals(this, root) && titleHashCode == nameHashCode) {
                return this;
            }
            if (_children.Count == 0) {
                return null;
            }
            foreach (INode child in childrenArray) {
                INode node = child.getChildByHash(nameHashCode, root);
                if (node != null) {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// name must not be null, because its hash is taken before the search.
        /// </summary>
        public INode getChild(string name, bool isRecursive = false) {
            return ((INode)this).getChild(name.GetHashCode(), isRecursive);
        }

        /// <summary>
        /// A non-recursive search checks only direct children; a recursive one runs the depth-first
        /// hash search rooted at this node.
        /// </summary>
        INode INode.getChild(int nameHashCode, bool isRecursive) {
            if (isRecursive) {
                return ((INode)this).getChildByHash(nameHashCode, this);
            }
            if (_children.Count == 0) {
                return null;
            }
            foreach (INode child in childrenArray) {
                if (child.titleHashCode == nameHashCode) {
                    return child;
                }
            }
            return null;
        }

        public Vector2 convertToNodeSpace(float x, float y) {
            return convertToNodeSpace(new Vector2(x, y));
        }

        public Vector2 convertToNodeSpace(Vector2 vector) {
            return tf.convertToNodeSpace(vector);
        }

        public Vector2 convertToWorldSpace(float x, float y) {
            return convertToWorldSpace(new Vector2(x, y));
        }

        public Vector2 convertToWorldSpace(Vector2 vector) {
            return tf.convertToWorldSpace(vector);
        }

        /// <summary>
        /// Maps pt from this node's space into targetNode's space by going through world space.
        /// </summary>
        public Vector2 transformPoint(Vector2 pt, INode targetNode) {
            return targetNode.convertToNodeSpace(convertToWorldSpace(pt));
        }

        /// <summary>
        /// Counts all descendants, not only direct children: two children, one of them with three
        /// children, give 5.
        /// </summary>
        public int childrenCount {
            get {
                int count = _children.Count;
                if (count == 0) {
                    return count;
                }
                foreach (INode child in childrenArray) {
                    count += child.childrenCount;
                }
                return count;
            }
        }
        /// <summary>
        /// Links this node's run into the parent's sorting list. The run goes after the run of the
        /// last sibling whose zOrder is less than or equal to this node's, or straight after the
        /// parent when there is none. It then flags BattleUtils.zOrderDirty.
        /// </summary>
        public void addSortingList() {
            if (!parentExist) {
                return;
            }
            INode first = null;
            INode last = null;
            getSortingList(out first, out last);

            INode prev = null;
            // The loop can stop at the first higher sibling only because _children is sorted by
            // zOrder.
            foreach (INode child in parent.childrenArray) {
                if (!ReferenceEquals(child, this)) {
                    if (child.zOrder > _zOrder) {
                        break;
                    }
                    prev = child;
                }
            }
            INode sameZOrderPrev = null;
            INode sameZOrderNext = null;
            if (prev == null) {
                prev = parent;
                sameZOrderPrev = prev;
                sameZOrderNext = prev.next;
            } else {
                INode prevFirst = null;
                INode prevLast = null;
                prev.getSortingList(out prevFirst, out prevLast);
                sameZOrderPrev = prevLast;
                sameZOrderNext = prevLast.next;
            }
            if(sameZOrderPrev != null) {
                sameZOrderPrev.next = first;
            }
            if(first != null) {
                first.prev = sameZOrderPrev;
            }
            if(sameZOrderNext != null) {
                sameZOrderNext.prev = last;
            }
            if(last != null) {
                last.next = sameZOrderNext;
            }
            SingletonData<BattleUtils>.Instance.zOrderDirty = true;
        }
        public void removeSortingList() {
            if (!parentExist) {
                return;
            }
            INode first = null;
            INode last = null;
            getSortingList(out first, out last);
            // Joins the neighbours around the run. The run's outer links are then cleared, so the
            // run stays linked inside and can be inserted again as a whole.
            INode prev = first == null ? null : first.prev;
            INode next = last == null ? null : last.next;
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

        /// <summary>
        /// Follows next for childrenCount steps from this node to find the run's last node. For
        /// count 3, last is this.next.next. If the chain ends early, last is null.
        /// </summary>
        public void getSortingList(out INode first, out INode last) {
            first = null;
            last = null;
            int count = childrenCount + 1;
            // 子节点遍历不查询渲染开关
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
        /// <summary>
        /// The caller walks the list and passes a running counter. Each node with a renderer takes
        /// the next sortingOrder, and nodes without one take no number.
        /// </summary>
        public void updateSortingList(ref int sortingOrder) {
            if (renderExist == false) {
                return;
            }
            render.sortingOrder = sortingOrder;
            sortingOrder += 1;
        }
        /// <summary>
        /// These four lifecycle hooks only pass the call on to the children; subclasses add their
        /// own work.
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
        /// <summary>
        /// Write-only setter that writes at once and clears _scaleXDirty, so an older pending scale
        /// does not overwrite it in actualUpdate.
        /// </summary>
        public float ScaleX {
		    set
            {
		        _scaleX = value;
		        _scaleXDirty = false;
		        TransformSetter.setScaleX(tf, value);
		    }
        }

        // ---只允许在OwnerInstance中做播放单个动画，否则会引起雪崩
        public static float SetAnimation(SkeletonAnimation sa, string name, bool loop = false, int trackIndex = 0, float time = 0)
        {
            // A null component gives 0 and nothing is played.
            if(sa != null)
            {
                return sa.setAnimation(name, loop, trackIndex, time);
            }
            return 0f;
        }
        /// <summary>
        /// Returns the new entry's animation length in seconds, or 0 when no entry was created.
        /// </summary>
        public float setAnimation(string name, bool loop, int trackIndex = 0, float time = 0)
        {
            TrackEntry trackEntry = setAnimationForTrack(trackIndex, name, loop, time);
            if (trackEntry != null)
            {
                return trackEntry.Animation.Duration;
            }
            return 0f;
        }
        /// <summary>
        /// After setting the track, this advances all tracks by time seconds, applies them and
        /// updates world transforms. The new pose shows at once instead of on the next frame, and
        /// time 0.5 starts half a second in.
        /// </summary>
        public TrackEntry setAnimationForTrack(int trackIndex, string name, bool loop, float time = 0)
        {
            // ---播放动画
            TrackEntry trackEntry = state.SetAnimation(trackIndex, name, loop);
            if (trackEntry == null)
            {
                return null;
            }
            state.Update(time);
            state.Apply(skeleton);
            skeleton.UpdateWorldTransform();
            return trackEntry;
        }
        // ---设置图片
        public void setAttachment(string slotName, string attachmentName)
        {
            // A null slot name is ignored, and any exception from the skeleton is only logged.
            if(slotName == null)
            {
                return;
            }
            try
            {
                skeleton.SetAttachment(slotName, attachmentName);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
        // ---设置透明度 
        public void setAlpha(float a)
        {
            skeleton.A = a;
        }

        // ---清除特定轨道动画
        public void clearTrack(int trackIndex)
        {
            state.ClearTrack(trackIndex);
        }

        // ---清除轨道动画
        public void clearTracks()
        {
            state.ClearTracks();
        }
        /// <summary>
        /// These iterate* methods are the entry points for the outer update loop; each one forwards
        /// to the virtual hook for its phase.
        /// </summary>
        public void iterateActualUpdate(float dt)
        {
            actualUpdate(dt);
        }
        /// <summary>
        /// Writes pending values to the Transform. Position is written here only without a
        /// Rigidbody2D; with one, fixedUpdate moves the body instead.
        /// </summary>
        public void actualUpdate(float dt)
        {
            if (_positionDirty && attachBodyExist == false)
            {
                TransformSetter.setXY(tf, _xy);
                _positionDirty = false;
            }
            if (_scaleXDirty)
            {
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
        public void iterateBeginUpdate(float dt)
        {
            beginUpdate(dt);
        }
        public void iterateUpdate(float dt)
        {
            update(dt);
        }
        public void iterateMidUpdate(float dt)
        {
            midUpdate(dt);
        }
        public void iterateFixedUpdate(float dt)
        {
            fixedUpdate(dt);
        }
        public void iterateLateUpdate(float dt)
        {
            lateUpdate(dt);
        }
        /// <summary>
        /// Reloads the cached fields from the Transform at the start of a frame, but keeps values
        /// that are waiting to be written.
        /// </summary>
        public virtual void beginUpdate(float dt)
        {
            updateParameterByTransform(true);
        }
        public virtual void update(float dt)
        {

        }
        public virtual void midUpdate(float dt)
        {

        }
        /// <summary>
        /// Converts the position from the parent's space into world space for the Rigidbody2D.
        /// Velocity goes through the parent's TransformVector, which applies rotation and scale but
        /// not position. An attached body therefore needs a parent.
        /// </summary>
        public virtual void fixedUpdate(float dt)//为了同步步子的数据mo
        {
            if(_positionDirty && attachBodyExist)
            {
                attachBody.position = parent.convertToWorldSpace(_xy);
                _positionDirty = false;
            }
            if(_velocityDirty && attachBodyExist)
            {
                attachBody.velocity = parent.tf.TransformVector(_velocity);
                _velocityDirty = false;
            }
        }
        public virtual void lateUpdate(float dt)
        {

        }
        /// <summary>
        /// With relyDirty false, everything is read from the Transform. With true, fields with a
        /// pending dirty value keep it.
        /// </summary>
        private void updateParameterByTransform(bool relyDirty = false)
        {
            if (tfExist == false)
            {
                return;
            }
            if (relyDirty == true)
            {
                if (_positionDirty == false)
                {
                    _xy = TransformGetter.getXY(tf);
                }
                Vector3 scale = TransformGetter.getScale(tf);
                if (_scaleXDirty == false) {
                    _scaleX = scale.x;
                }
                if (_scaleYDirty == false) {
                    _scaleY = scale.y;
                }
                if (_rotationDirty == false) {
                    _rotation = TransformGetter.getRotation(tf);
                }
            }
            else
            {
                _xy = TransformGetter.getXY(tf);
                Vector3 scale = TransformGetter.getScale(tf);
                _scaleX = scale.x;
                _scaleY = scale.y;
                _rotation = TransformGetter.getRotation(tf);
            }
        }
		/// <summary>
		/// The base renderer's LateUpdate runs first, then the node's late-update hook with this
		/// frame's delta.
		/// </summary>
		public override void LateUpdate () {
            base.LateUpdate();
            iterateLateUpdate(Time.deltaTime);
        }
		public AnimationState AnimationState { get { return state; } }

		/// <summary>
		/// Raised in Update: UpdateLocal before world transforms are computed, UpdateWorld after
		/// them, and UpdateComplete last.
		/// </summary>
		protected event UpdateBonesDelegate _UpdateLocal;
		protected event UpdateBonesDelegate _UpdateWorld;
		protected event UpdateBonesDelegate _UpdateComplete;

		public event UpdateBonesDelegate UpdateLocal { add { _UpdateLocal += value; } remove { _UpdateLocal -= value; } }

		public event UpdateBonesDelegate UpdateWorld { add { _UpdateWorld += value; } remove { _UpdateWorld -= value; } }

		public event UpdateBonesDelegate UpdateComplete { add { _UpdateComplete += value; } remove { _UpdateComplete -= value; } }

		/// <summary>
		/// Serialized name of the animation that Initialize starts on track 0, looping as set by
		/// the loop field.
		/// </summary>
		[SerializeField][SpineAnimation("", "", true, false)] string _animationName;
		public bool loop = false;
		/// <summary>
		/// Before initialization, the getter returns the serialized name. Afterwards it returns the
		/// animation on track 0, or null. Setting the same value does nothing, an empty value
		/// clears track 0 and any other value starts that animation with the current loop flag.
		/// </summary>
		public string AnimationName
		{
			get
			{
				if (!valid) return _animationName;

				TrackEntry entry = state.GetCurrent(0);
				return entry == null ? null : entry.Animation.Name;
			}
			set
			{
				if (_animationName == value)
					return;
				_animationName = value;

				if (string.IsNullOrEmpty(value))
				{
					state.ClearTrack(0);
					return;
				}

				TrySetAnimation(value, loop);
			}
		}

		/// <summary>
		/// An unknown name returns null and leaves track 0 as it is.
		/// </summary>
		private TrackEntry TrySetAnimation (string animationName, bool animationLoop) {
			Spine.Animation animationObject = skeletonDataAsset.GetSkeletonData(false).FindAnimation(animationName);
			return animationObject != null ? state.SetAnimation(0, animationObject, animationLoop) : null;
		}

		/// <summary>
		/// Sets a new SkeletonDataAsset. Also takes an optional maps (<see cref="Spine.AtlasAsset" />--><see cref="Material"/>) to assign. This replaces the entire Mesh and Material setup. Use it at edit time and during initialization. For runtime swapping, consider MeshAttachment swapping and Slot Material overrides instead.</summary>
		public static SkeletonAnimation AddToGameObject (GameObject gameObject, SkeletonDataAsset skeletonDataAsset) {
			return SkeletonRenderer.AddSpineComponent<SkeletonAnimation>(gameObject, skeletonDataAsset);
		}
		/// <summary>Instantiate a SkeletonAnimation prefab from an existing SkeletonDataAsset. At editor time this will link the SkeletonDataAsset with the prefab so it can be used in the scene.</summary>
		public static SkeletonAnimation NewSkeletonAnimationGameObject (SkeletonDataAsset skeletonDataAsset) {
			return SkeletonRenderer.NewSpineGameObject<SkeletonAnimation>(skeletonDataAsset);
		}

		public override void ClearState () {
			base.ClearState();
			if (state != null) state.ClearTracks();
		}

		/// <summary>
		/// Does nothing when the skeleton is already valid and overwrite is false. Otherwise the
		/// base class builds the skeleton and a new AnimationState is made. The serialized
		/// animation starts, and Update(0) poses it at once.
		/// </summary>
		public override void Initialize (bool overwrite) {
			if (valid && !overwrite)
				return;

			base.Initialize(overwrite);
			if (!valid)
				return;

			state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());

			if (!string.IsNullOrEmpty(_animationName)) {
				if (TrySetAnimation(_animationName, loop) != null)
				    Update(0);
			}
		}

		void Update () {
			Update(Time.deltaTime);
		}

		/// <summary>
		/// Order: scale the delta by timeScale, advance skeleton and state, and apply. UpdateLocal
		/// can then change local bone values before world transforms are computed. World transforms
		/// are computed again only if UpdateWorld changed bones after the first pass. Delta 0.02
		/// with timeScale 2 advances 0.04.
		/// </summary>
		public void Update (float deltaTime) {
			if (!valid) return;

			deltaTime *= timeScale;
			skeleton.Update(deltaTime);
			state.Update(deltaTime);
			state.Apply(skeleton);

			if (_UpdateLocal != null)
				_UpdateLocal(this);

			skeleton.UpdateWorldTransform();

			if (_UpdateWorld != null) {
				_UpdateWorld(this);
				skeleton.UpdateWorldTransform();
			}

			if (_UpdateComplete != null)
				_UpdateComplete(this);
		}
	}

}
