/*
 * Builds a battle scene as eight full-size layer nodes under one container, and drives each
 * frame's update of the node chain from Unity's Update and FixedUpdate. Update walks every node
 * linked through next four times, once per phase: begin, update, mid and actual. FixedUpdate makes
 * a single pass. The overridden hooks raise matching events for outside listeners before the base
 * logic runs, and lateUpdate first has BattleUtils refresh z-order. Awake builds every layer
 * before it calls onEnter, and onDestroy calls onExit before base teardown.
 */
using System;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class BattleScene : CCNode {
    // bg layer 背景层
    // bgEffect layer 背景特效层
    // battle layer 战斗层
    // bullet layer 子弹层
    // effect layer 特效层
    // front layer 前景层
    // ui layer UI层

    /// <summary>
    /// 主要的节点容器
    /// </summary>
    private CCNode _container;
    public CCNode container => _container;

    /// <summary>
    /// 背景节点
    /// </summary>
    private CCNode _bgNode;
    public CCNode bgNode => _bgNode;

    /// <summary>
    /// 背景特效节点
    /// </summary>
    private CCNode _bgEffectNode;
    public CCNode bgEffectNode => _bgEffectNode;
    
    /// <summary>
    /// 战斗节点
    /// </summary>
    private CCNode _battleNode;
    public CCNode battleNode => _battleNode;
    
    /// <summary>
    /// 子弹节点
    /// </summary>
    private CCNode _bulletNode;
    public CCNode bulletNode => _bulletNode;
    
    /// <summary>
    /// 特效节点
    /// </summary>
    private CCNode _effectNode;
    public CCNode effectNode => _effectNode;
    
    /// <summary>
    /// 前景节点
    /// </summary>
    private CCNode _fgNode;
    public CCNode fgNode => _fgNode;
    
    /// <summary>
    /// ui节点
    /// </summary>
    private CCNode _uiNode;
    public CCNode uiNode => _uiNode;

    protected override void Awake() {
        base.Awake();

        // The container and its layers are added with rising numbers, 1 for the container and 2
        // through 8 for the layers, in the background-to-UI order listed in the class header
        // comment. Each is sized to the design size, like the container.
        _container = CCNode.node();
        this.addChild(_container, NGraphics.sortingLayer, 1, "Containter");
        _container.size = SingletonData<BattleUtils>.Instance.designSize;
        
        _bgNode = CCNode.node();
        _container.addChild(_bgNode, NGraphics.sortingLayer, 2, "BgNode");
        _bgNode.size = SingletonData<BattleUtils>.Instance.designSize;
        
        _bgEffectNode = CCNode.node();
        _container.addChild(_bgEffectNode, NGraphics.sortingLayer, 3, "BgEffectNode");
        _bgEffectNode.size = SingletonData<BattleUtils>.Instance.designSize;
        
        _battleNode = CCNode.node();
        _container.addChild(_battleNode, NGraphics.sortingLayer, 4, "BattleNode");
        _battleNode.size = SingletonData<BattleUtils>.Instance.designSize;
        
        _bulletNode = CCNode.node();
        _container.addChild(_bulletNode, NGraphics.sortingLayer, 5, "BulletNode");
        _bulletNode.size = SingletonData<BattleUtils>.Instance.designSize;
        
        _effectNode = CCNode.node();
        _container.addChild(_effectNode, NGraphics.sortingLayer, 6, "EffectNode");
        _effectNode.size = SingletonData<BattleUtils>.Instance.designSize;
        
        _fgNode = CCNode.node();
        _container.addChild(_fgNode, NGraphics.sortingLayer, 7, "FgNode");
        _fgNode.size = SingletonData<BattleUtils>.Instance.designSize;
        
        _uiNode = CCNode.node();
        _container.addChild(_uiNode, NGraphics.sortingLayer, 8, "UINode");
        _uiNode.size = SingletonData<BattleUtils>.Instance.designSize;

        // onEnter runs only after all layer fields are assigned, so code reached from it can use
        // any layer property.
        onEnter();
    }

    public override void onDestroy() {
        // Exit logic runs first, while the base node has not yet been torn down.
        onExit();
        base.onDestroy();
    }

    public override void update(float dt) {
        // Listeners get the frame's dt before the base update. The null-conditional invoke skips
        // the call when nothing is subscribed.
        this.updateEvent?.Invoke(dt);
        base.update(dt);
    }

    public override void midUpdate(float dt) {
        this.midUpdateEvent?.Invoke(dt);
        base.midUpdate(dt);
    }

    public override void lateUpdate(float dt) {
        // Z-order is refreshed before late listeners run, so they see the updated ordering.
        SingletonData<BattleUtils>.Instance.refreshZorder(false, this);
        this.lateUpdateEvent?.Invoke(dt);
        base.lateUpdate(dt);
    }

    public override void fixedUpdate(float dt) {
        this.fixedUpdateEvent?.Invoke(dt);
        base.fixedUpdate(dt);
    }

    private void Update() {
        var dt = Time.deltaTime;

        // Each phase finishes for every node in the chain, starting at this scene and following
        // next until null, before the next phase starts. For example, every node completes
        // iterateUpdate before any node gets iterateMidUpdate.
        for(INode node = this; node != null; node = node.next) node.iterateBeginUpdate(dt);
        for(INode node = this; node != null; node = node.next) node.iterateUpdate(dt);
        for(INode node = this; node != null; node = node.next) node.iterateMidUpdate(dt);
        for(INode node = this; node != null; node = node.next) node.iterateActualUpdate(dt);
    }

    private void FixedUpdate() {
        // Uses the fixed physics step, not the frame delta, for the fixed pass.
        var dt = Time.fixedDeltaTime;

        for(INode node = this; node != null; node = node.next) node.iterateFixedUpdate(dt);
    }

    public void shake() {
        // The current scale is captured once. The tween goes to 95%, then 105%, then back, each
        // step taking 0.08 s, for 0.24 s in total. For example, scale 2 runs through 1.9, 2.1 and
        // 2.
        var scaleValue = this.scale;
        this.createSequence().Append(this.scaleTo(0.95f * scaleValue, 0.08f)).Append(this.scaleTo(1.05f * scaleValue, 0.08f))
            .Append(this.scaleTo(scaleValue, 0.08f));
    }

    /// <summary>
    /// Each event is raised from its matching override with that call's dt.
    /// </summary>
    public event Action<float> updateEvent;
    public event Action<float> midUpdateEvent;
    public event Action<float> fixedUpdateEvent;
    public event Action<float> lateUpdateEvent;
}
