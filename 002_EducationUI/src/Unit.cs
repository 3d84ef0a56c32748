/*
 * A pooled 2D scene unit that ties a display node, an optional Rigidbody2D with collider fixtures,
 * a skill manager, an optional state machine and a list of unit objects to one lifecycle. getUnit
 * builds a unit by class name, runs create (Awake) and createNow, and createNow ends in pop, so a
 * new unit is live as soon as it returns. pop and push recycle the unit: pop assigns a fresh id,
 * joins the group stack count and starts the parts, while push stops them, destroys the fixtures
 * and returns the config dictionary to the DataUtils pool. The update, fixedUpdate, midUpdate and
 * lateUpdate methods are driven from outside. update and fixedUpdate do nothing while the unit is
 * disabled or flagged by deleteDirty. Physics contacts are routed by name to methods on the unit,
 * looked up by reflection once and then cached as delegates. Transform, scale, opacity and layer
 * members proxy onto the node only while nodeExist is true, and fall back to fixed defaults
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using GameLib.NotificationCenter;
using Spine.Unity;
using FairyGUI;

public class Unit : NSObject, LocusProtocol
{

    /// <summary>
    /// Set by createNow and by each pop. push hands it back to the DataUtils dictionary pool and
    /// nulls it, so a unit must not keep a reference to it after being pushed.
    /// </summary>
    protected Dictionary<string, object> _config;
    public Dictionary<string, object> config
    {
        get
        {
            return _config;
        }
    }

    /// <summary>
    /// Index into unitMgr.unitStacks, and through that it selects which stack object popStack and
    /// pushStack count against.
    /// </summary>
    public int group = 0;

    /// <summary>
    /// Reassigned from unitMgr on every pop, so a recycled unit gets a new id each time it comes
    /// back.
    /// </summary>
    public int id;

    public CCSprite sr { get; protected set; }
    public SkeletonAnimation sa { get; protected set; }


	/// <summary>
	/// Set by deleteDirty when the unit does not support the stack, and by deleteNow. While either
	/// flag is true, update and fixedUpdate return at once and active is false.
	/// </summary>
	public bool deleteLater = false;
	public bool pushLater = false;

    public UnitNode node;

    /// <summary>
    /// createNode uses this to choose between createSpriteNode and createSkeletonNode. Any other
    /// value creates neither.
    /// </summary>
    public UnitAnimeType animeType;

    public EducationUI.EducationNode mainNode;

    /// <summary>
    /// Fired once with this unit during pushExtraParts and then cleared. pop also clears it, so a
    /// callback from an earlier cycle never fires in a later one.
    /// </summary>
    public Action<Unit> pushAction;

    /// <summary>
    /// Reads mainNode, which getUnit assigns after create() but before createNow. For that reason
    /// it is only usable from createNode onward, not inside Awake.
    /// </summary>
    public virtual INode parentNode
    {
        get
        {
            return mainNode.battleScene.container;
        }
    }

    public INode parent
    {
        get { return node.parent; }
    }

    public SkillManager skillManager { get; private set; }

    public virtual Dictionary<string, SkillConfigObject> skillConfigPlist
    {
        get
        {
            return DataUtils.Instance.unitSkillConfig;
        }
    }

    public StateMachine stateMachine { get; private set; }

    public virtual bool needStateMachine
    {
        get
        {
            return false;
        }
    }

    protected virtual bool needSkeletonBody
    {
        get { return true; }
    }

    protected virtual bool needSkeletonIgnoreBody { get { return false; } }

    protected UnitSkeletonBody skeletonBody { get; private set; }

    /// <summary>
    /// The call order is required: create (Awake) runs before mainNode is set, so Awake must not
    /// touch parentNode, unitMgr or battleScene. createNow then needs mainNode, both for parentNode
    /// in createNode and for unitMgr in popPrepare.
    /// </summary>
    public static Unit getUnit(EducationUI.EducationNode mainNode, int group, string className, 
                        Dictionary<string, object> userInfo)
    {
        var unit = DataUtils.Instance.getObject<Unit>(className);
        unit.group = group;
        unit.create();
        unit.mainNode = mainNode;
        unit.createNow(userInfo);
        return unit;
    }

    public bool bodyExist;
    private Rigidbody2D _body;

    /// <summary>
    /// When true, the next updateLayer resets currentLayer to originLayer. Awake and every pop set
    /// it, so a recycled unit starts again from its origin layer.
    /// </summary>
    protected bool _currentLayerDirty;
    private UnitLayer _currentLayer;

    /// <summary>
    /// Runs only through create(). needStateMachine is read here once, so it must return the same
    /// value for the whole life of the instance, because update, deleteExtraParts, hurt, cure and
    /// click all test it again. The delegate caches made by OnInitDelegate live as long as the
    /// instance and are kept across pop and push.
    /// </summary>
    protected virtual void Awake()
    {
        skillManager = new SkillManager(skillConfigPlist);
        skillManager.unit = this;

        if(needStateMachine)
        {
            stateMachine = new StateMachine();
            stateMachine.unit = this;
        }

        _currentLayerDirty = true;
        colliderTable = new Dictionary<Collider2D, string>();
        appendcolliderTable = DataUtils.Instance.popCollider2D();
        OnInitDelegate();
        deleteLater = false;
        pushLater = false;
        enterStack = false;
        otherData = new UnitOtherData();
    }

    public void create()
    {
        Awake();
    }

    /// <summary>
    /// The order matters. prepareCreate builds skeletonBody and the unit-object list that later
    /// steps use. createBody needs the node's gameObject. createFixture comes after the body.
    /// createExtraParts calls pop, which starts the unit objects and the sort group.
    /// </summary>
    public virtual void createNow(Dictionary<string, object> parameters)
    {

        _config = parameters;

        prepareCreate();

        createNode();

        createBody();

        createFixture();

        createExtraParts();
    }


    /// <summary>
    /// 需要更新
    /// </summary>
    public virtual bool active
    {
		get
		{
            // False after deleteDirty, push or deleteNow, and true again only after pop re-enables
            // the unit and clears pushLater.
            return !deleteLater && !pushLater && enable;
		}
    }

    /// <summary>
    /// 可以被攻击
    /// </summary>
    public virtual bool assailable { get { return false; } }

    /// <summary>
    /// The skeleton body is made only when needSkeletonBody is true. lateUpdate, popExtraParts and
    /// pushExtraParts test the same flag before using it.
    /// </summary>
    protected virtual void prepareCreate()
    {
        if(needSkeletonBody)
        {
            skeletonBody = new UnitSkeletonBody();
            skeletonBody.unit = this;
            skeletonBody.ignoreBody = needSkeletonIgnoreBody;
        }
        prepareUnitObject();
    }

    protected virtual void createNode()
    {
        // The node has to exist and be parented before the sprite or skeleton nodes are built
        // under it.
        createUnitNode();
        parentNode.addChild(node);

		if (animeType == UnitAnimeType.Sprite)
		{
            createSpriteNode();
		}
		else if (animeType == UnitAnimeType.Skeleton)
		{
            createSkeletonNode();
		}
    }

    protected virtual void createUnitNode()
    {
        createUnitNode<UnitContactNode>(UnitNode.contactClassName);
    }

    /// <summary>
    /// Loads the prefab by the given name and unitType. Setting nodeExist here turns on every
    /// node-backed property: position, scale, rotation, visible, opacity and gameObject.
    /// </summary>
    protected void createUnitNode<T>(string name) where T : UnitNode
    {
        node = GameObjectCreate.createByPrefab<T>(name, unitType);
		node.unit = this;
		node.cascadeOpacityEnabled = true;
        nodeExist = true;
    }

    protected virtual void createSpriteNode() { }
    protected virtual void createSkeletonNode() { }

    protected virtual void createBody()
    {
        // The body setter sets bodyExist, so this guard stops a second Rigidbody2D from being
        // added on repeated calls.
        if (bodyExist)
        {
            return;
        }
        body = createBody(gameObject);
        // This first updateLayer resolves the dirty flag set in Awake, so currentLayer becomes
        // originLayer and is applied to the node.
        updateLayer();
    }

    protected virtual void createFixture()
    {

    }

    protected virtual void createExtraParts()
    {
        pop(_config);
    }

    /// <summary>
    /// Unit objects update first, then skills, then the state machine, all with the same dt.
    /// Subclasses that override this still get the enable and flag gate from update.
    /// </summary>
    public virtual void enableUpdate(float dt)
    {
        updateUnitObject(dt);
        skillManager.update(dt);
        if (needStateMachine)
        {
            stateMachine.Update(dt);
        }
    }

    public void fixedUpdate(float dt)
    {
        if (!enable || deleteLater || pushLater)
        {
            return;
        }
        skillManager.fixedUpdate(dt);
    }

    /// <summary>
    /// The sort group order is refreshed after the unit's own update, so a sortGroupSortOrder
    /// change made during this frame's update can take effect in the same frame once the dirty flag
    /// is set.
    /// </summary>
    public void update(float dt)
    {
        if (!enable || deleteLater || pushLater)
        {
            return;
        }
        enableUpdate(dt);
        updateSortGroup(dt);
    }

	/// <summary>
	/// Unlike update and fixedUpdate, this does not check enable, deleteLater or pushLater before
	/// forwarding to the skill manager.
	/// </summary>
	public virtual void midUpdate(float dt)
    {
        skillManager.midUpdate(dt);
    }

    /// <summary>
    /// Also runs without the enable gate, and uses skeletonBody whenever needSkeletonBody is true.
    /// </summary>
    public virtual void lateUpdate(float dt)
    {
		if (needSkeletonBody)
		{
			skeletonBody.update(dt);
		}
    }

    /// <summary>
    /// push(true) forces the teardown even when the unit is already disabled. It runs while the
    /// node, skills and fixtures still exist, before deleteNow removes them.
    /// </summary>
    protected virtual void deleteExtraParts()
    {
        push(true);

        if (needStateMachine)
        {
            stateMachine.End(true);
        }
        skillManager.stop();

    }

    /// <summary>
    /// Destroys every collider still listed in colliderTable, whether or not it was appended, and
    /// then empties both tables.
    /// </summary>
    protected virtual void deleteFixture()
    {
        forceDestroyAllFixtures();
    }

    protected virtual void deleteBody()
	{
        if (bodyExist)
        {
			GameObject.DestroyImmediate(body);
            body = null;
        }
	}

    protected virtual bool needDeleteNode
    {
        get { return true; }
    }

    /// <summary>
    /// Clearing node.unit first cuts the link from the node back to this unit. When needDeleteNode
    /// is false, the node stays in the scene hierarchy and only this unit's reference to it is
    /// dropped.
    /// </summary>
    protected virtual void deleteNode()
    {
        node.unit = null;
        nodeExist = false;
        sa = null;
        sr = null;

        if (needDeleteNode)
        {
            node.removeFromParent();
            node = null;
        }
        else
        {
            node = null;
        }

    }

    /// <summary>
    /// Parts are removed from the outside in: extra parts, then fixtures, then body, then node.
    /// Afterwards mainNode is null and both flags are true, so update skips the unit, and members
    /// that read mainNode can no longer be used.
    /// </summary>
    public virtual void deleteNow()
    {
        deleteExtraParts();

        deleteFixture();

        deleteBody();

        deleteNode();

        mainNode = null;

        deleteLater = true;
        pushLater = true;

        OnDestroy();
    }

    protected virtual void OnDestroy()
    { }

    public virtual void pause()
    {

    }

    public virtual void resume()
    {

    }

    /// <summary>
    /// pop undoes push. It clears pushLater but leaves deleteLater as it is. Because visible is
    /// assigned, it calls updateLayer whenever the unit was hidden. The steps run in a fixed order:
    /// popPrepare takes an id from unitMgr, popStack counts the unit into its group stack, the
    /// node, body and fixture hooks run next, and popExtraParts starts the unit objects and the
    /// sort group last.
    /// </summary>
    public virtual void pop(Dictionary<string, object> parameters)
    {
        _config = parameters;

        _currentLayerDirty = true;
        enable = true;
        visible = true;
        pushLater = false;

        popPrepare();
        popStack();
        popNode();
        popBody();
        popFixture();
        popExtraParts();
    }

    /// <summary>
    /// A second push without dispose sees enable already false and returns, so teardown and the
    /// return of the config to the pool happen once per cycle. The hooks run in the reverse of
    /// pop's order, and pushStack receives dispose so it can tell recycling apart from final
    /// removal.
    /// </summary>
    public virtual void push(bool dispose=false)
    {
        if (!enable && !dispose)
        {
            return;
        }

        pushExtraParts();
        pushFixture();
        pushBody();
        pushNode();
        pushStack(dispose);
        pushOver(dispose);

        enable = false;
        visible = false;

        if (_config != null)
        {
            // The dictionary goes back to the DataUtils pool and the field is nulled, so a later
            // push cannot return it a second time.
            DataUtils.Instance.pushDict(_config, true);
            _config = null;
        }
    }

    public virtual void popPrepare()
    {
        id = unitMgr.getUnitId();
    }

    public virtual void popNode()
    {

    }
    public virtual void popBody()
    {

    }
    public virtual void popFixture()
    {

    }
    /// <summary>
    /// Assigning timeScale and timeScaleRate each calls updateTimeScale, which leaves a present
    /// skeleton animation at time scale 1. startUnitObject only reaches unit objects already in the
    /// list at this point.
    /// </summary>
    public virtual void popExtraParts()
    {
        pushAction = null;
        
        otherData.reset();

        timeScale = 1f;
        timeScaleRate = 1f;

        startUnitObject();

		if (needSkeletonBody && sa != null)
		{
			skeletonBody.addGroup(sa);
		}
        startSortGroup();
    }



    public virtual void pushOver(bool dispose=false)
    {

    }

    public virtual void pushNode()
    {

    }
    public virtual void pushBody()
    {

    }
    public virtual void pushFixture()
    {

    }
    /// <summary>
    /// The pushAction callback fires before skills, unit objects and fixtures are torn down, so it
    /// still sees the unit intact. destroyAllFixtures(true) destroys appended colliders as well as
    /// the rest.
    /// </summary>
    public virtual void pushExtraParts()
    {
        sourceUnit = null;

        if (pushAction != null)
        {
            pushAction(this);
        }
        pushAction = null;

        skillManager.removeAllSkills();

        stopUnitObject();

		if (needSkeletonBody && sa != null)
		{
			skeletonBody.removeGroup(sa);
		}

        destroyAllFixtures(true);

        stopSortGroup();
    }



    /// <summary>
    /// 进入消失状态
    /// 从 Update 开始移除
    /// </summary>
    public void deleteDirty()
    {
        if (supportStack)
        {
            pushLater = true;
        }
        else
        {
            deleteLater = true;
        }
    }

    public virtual float playAnime(string anime, bool loop)
    {
        return sa.setAnimation(anime, loop);
    }

    public virtual string[] skeletonBodyName { get { return null; } }

    /// <summary>
    /// bodyExist tracks whether a body is assigned. It is the guard that every body-backed property
    /// checks.
    /// </summary>
    public virtual Rigidbody2D body
    {
        get
        {
            return _body;
        }
        set
        {
            _body = value;
            bodyExist = _body != null;
        }
    }

    private RigidbodyType2D _bodyType = RigidbodyType2D.Static;
    /// <summary>
    /// The value is stored even without a body, so createBody applies it when the Rigidbody2D is
    /// added later.
    /// </summary>
    public virtual RigidbodyType2D bodyType
    {
        get
        {
            return _bodyType;
        }
        set
        {
            _bodyType = value;
            if (bodyExist)
            {
                body.bodyType = value;
            }
        }
    }

    public virtual UnitLayer originLayer
    {
        get
        {
            return UnitLayer.Unit;
        }
    }

    /// <summary>
    /// The value is written to the node only while the unit is visible. updateLayer keeps hidden
    /// nodes on UnitLayer.Unit whatever currentLayer holds.
    /// </summary>
    public UnitLayer currentLayer
    {
        get
        {
            return _currentLayer;
        }
        set
        {
            _currentLayer = value;
            if (_visible && nodeExist)
            {
                node.layer = (int)currentLayer;
            }
        }
    }

	/// <summary>
	/// Maps every collider made by createFixture to its userData string. updateFixturesSensor
	/// filters on these strings.
	/// </summary>
	public Dictionary<Collider2D, string> colliderTable { get; private set; }
	/// <summary>
	/// Holds the subset of colliders created with append set to true. It is taken from a DataUtils
	/// pool in Awake, and destroyAllFixtures(false) spares the colliders listed in it.
	/// </summary>
	public ExtendList<Collider2D> appendcolliderTable { get; private set; }

    /// <summary>
    /// Only on non-static bodies, a zero value freezes rotation and a nonzero value releases it
    /// before the velocity is set. On a static body the velocity is written without touching
    /// freezeRotation.
    /// </summary>
    protected float angularVelocity
    {
        get
        {
            if (bodyExist)
            {
                return body.angularVelocity;
            }
            return 0f;
        }
        set
        {
            if (bodyExist)
            {
                if(body.bodyType != RigidbodyType2D.Static)
                {
                    body.freezeRotation = FloatConvert.isZero(value);
                }
                body.angularVelocity = value;
            }
        }
    }

    public Vector2 velocity
    {
        get
        {
            if (bodyExist)
            {
                return body.velocity;
            }
            return Vector2.zero;
        }
        set
        {
            if (bodyExist)
            {
                body.velocity = value;
            }
        }
    }

    protected float _velocitySpeed;
    protected virtual float velocitySpeed
    {
		get
		{
			return _velocitySpeed;
		}
		set
		{
			_velocitySpeed = value;
		}
    }

    public Vector2 centerOfMass
    {
        set
        {
            if (bodyExist)
            {
                body.centerOfMass = value;
            }
        }
    }

    /// <summary>
    /// By default this is the node position. fixAngle, checkInArea, setBodyPosition and the target
    /// overload of updateLinearVelocity all measure from it, so an override changes all of them.
    /// </summary>
    public virtual Vector2 bodyCenter
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
        }
    }


    public virtual Vector2 damageCenter
    {
        get
        {
            return position;
        }

        set
        {
            position = value;
        }
    }

    protected virtual float mass { get { return UnitMass.Unit; } }

    protected virtual CollisionDetectionMode2D collisionDetectionMode2D
    {
        get
        {
            return CollisionDetectionMode2D.Discrete;
        }
    }

    public virtual float gravityScale
    {
        get
        {
            if (bodyExist)
            {
                return body.gravityScale;
            }
            return 0f;
        }
        set
        {
            if (bodyExist)
            {
                body.gravityScale = value;
            }
        }
    }

    /// <summary>
    /// Used both to pick the prefab in createUnitNode and, on the other unit's side, to choose
    /// which contact method to call.
    /// </summary>
    public virtual string unitType { get { return "Unit"; } }

    /// <summary>
    /// The default returns true, so every fixture becomes a trigger unless a subclass decides
    /// otherwise from its userData.
    /// </summary>
    protected virtual bool sensor(string userData)
    {
        return true;
    }

    /// <summary>
    /// 是否锁定角度
    /// 用于地图单位，中心或三角形单位
    /// </summary>
    protected virtual bool freezeRotation
    {
        get
        {
            return true;
        }
    }

    public virtual float scale
    {
        get
        {
            if (nodeExist)
            {
                return node.scale;
            }
            return 1f;
        }
        set
        {
            if (nodeExist)
            {
                node.scale = value;
            }
        }
    }

    public virtual float scaleX
    {
        get
        {
            if (nodeExist)
            {
                return node.scaleX;
            }
            return 1f;
        }
        set
        {
            if (nodeExist)
            {
                node.scaleX = value;
            }
        }
    }

    public virtual float scaleY
    {
        get
        {
            if (nodeExist)
            {
                return node.scaleY;
            }
            return 1f;
        }
        set
        {
            if (nodeExist)
            {
                node.scaleY = value;
            }
        }
    }

    public virtual float rotation
    {
        get
        {
            if (nodeExist)
            {
                return node.rotation;
            }
            return 0f;
        }
        set
        {
            if (nodeExist)
            {
                node.rotation = value;
            }
        }
    }

    /// <summary>
    /// Converts through rotation, which is held in degrees. Without a node the getter returns 0 and
    /// the setter does nothing.
    /// </summary>
    public virtual float radian
    {
        get
        {
            if (nodeExist)
            {
                return FloatConvert.toRadian(rotation);
            }
            return 0f;
        }
        set
        {
            if (nodeExist)
            {
                rotation = FloatConvert.toAngle(value);
            }
        }
    }

    public virtual Vector2 position
    {
        get
        {
            if (nodeExist)
            {
                return node.xy;
            }
            return Vector2.zero;
        }
        set
        {
            if (nodeExist)
            {
                node.xy = value;
            }
        }
    }

    public bool nodeExist { get; protected set; }

    public bool enable { get; private set; }

    /// <summary>
    /// Returns early when the value does not change, so node.visible and updateLayer run only on an
    /// actual change.
    /// </summary>
    public virtual bool visible
    {
        get
        {
            return _visible;
        }
        set
        {
            if (_visible == value)
            {
                return;
            }
            _visible = value;
            if (nodeExist)
            {
                node.visible = _visible;
            }
            updateLayer();
        }
    }
    protected bool _visible;

    /// <summary>
    /// 子，父统一
    /// </summary>
    private float _opacity = 1f;
    /// <summary>
    /// The getter returns the stored value multiplied by opacityRate. Reading it and writing it
    /// back applies the rate twice: with 0.8 stored and a rate of 0.5, it reads 0.4, and writing
    /// 0.4 back shows an alpha of 0.2.
    /// </summary>
    public virtual float opacity
    {
        get
        {
            return _opacity * _opacityRate;
        }
        set
        {
            _opacity = value;

            if (nodeExist)
            {
                node.alpha = _opacity * _opacityRate;
            }
        }
    }

    /// <summary>
    /// Reapplies the stored base opacity, so the node alpha becomes base times the new rate. For
    /// example, 0.8 times 0.5 gives 0.4.
    /// </summary>
    public float opacityRate
    {
        get
        {
            return _opacityRate;
        }
        set
        {
            _opacityRate = value;
            opacity = _opacity;
        }
    }
    private float _opacityRate = 1f;

    /// <summary>
    /// Reads node.size without checking nodeExist, so it needs a live node. checkInArea depends on
    /// it.
    /// </summary>
    public virtual Vector2 size
    {
        get
        {
            return node.size;
        }

    }

    public virtual int zOrder
    {
        get
        {
            if (nodeExist)
            {
                return node.zOrder;
            }
            return 0;
        }
        set
        {
            if (nodeExist)
            {
                node.zOrder = value;
            }
        }
    }

    /// <summary>
    /// A base angle in degrees that fixAngle adds to the direction angle.
    /// </summary>
    public float fixRotation { get; protected set; }

    public float fixRadian
    {
        get
        {
            return FloatConvert.toRadian(fixRotation);
        }
    }

    protected FixAngleType _fixAngleType;
    public virtual FixAngleType fixAngleType
    {
        get
        {
            return _fixAngleType;
        }
		set
		{
			_fixAngleType = value;
		}
    }

    /// <summary>
    /// Null when there is no node. createBody and the short createFixture overloads attach their
    /// components to this object.
    /// </summary>
    public GameObject gameObject
    {
        get
        {
            if (!nodeExist)
            {
                return null;
            }
            return node.go;
        }
    }


    /// <summary>
    /// These three caches are keyed by method name alone. A failed lookup stores null, so later
    /// calls skip the reflection.
    /// </summary>
    private Dictionary<string, Action> _delegates0 = null;
    private Dictionary<string, Action<object>> _delegates1 = null;
    private Dictionary<string, Action<Contact2D>> _contactDelegates = null;

    /// <summary>
    /// The body gets no drag and a fixed mass taken from the mass property instead of automatic
    /// mass.
    /// </summary>
    protected Rigidbody2D createBody(GameObject go)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.bodyType = bodyType;
        body.freezeRotation = freezeRotation;
        // bodyExist is still false when createBody calls this, so the base gravityScale getter
        // returns 0 here. The new body starts without gravity unless a subclass overrides
        // gravityScale.
        body.gravityScale = gravityScale;
        body.drag = 0f;
        body.angularDrag = 0f;
        body.useAutoMass = false;
        body.mass = mass;
        body.collisionDetectionMode = collisionDetectionMode2D;
        return body;
    }

    /// <summary>
    /// Each call adds a new collider component. The polygon path uses only path index 0. The
    /// collider is always registered in colliderTable, and also in appendcolliderTable when append
    /// is set.
    /// </summary>
    public virtual PolygonCollider2D createFixture(PolygonCollider2DShape shape, string userData, GameObject go, bool append = false)
    {
        PolygonCollider2D fixture = go.AddComponent<PolygonCollider2D>();
        fixture.isTrigger = sensor(userData);
        fixture.SetPath(0, shape.points);
        fixture.offset = shape.offset;
        colliderTable[fixture] = userData;
        if (append)
        {
            appendcolliderTable.Add(fixture);
        }
        return fixture;
    }

    /// <summary>
    /// Attaches to the unit's own gameObject and never appends, so destroyAllFixtures(false) still
    /// destroys it.
    /// </summary>
    public virtual PolygonCollider2D createFixture(PolygonCollider2DShape shape, string userData = null)
    {
        return createFixture(shape, userData, gameObject, false);
    }

    public virtual CircleCollider2D createFixture(CircleCollider2DShape shape, string userData, GameObject go, bool append = false)
    {
        CircleCollider2D fixture = go.AddComponent<CircleCollider2D>();
        fixture.isTrigger = sensor(userData);
        fixture.radius = shape.radius;
        fixture.offset = shape.offset;
        colliderTable[fixture] = userData;
        if (append)
        {
            appendcolliderTable.Add(fixture);
        }
        return fixture;
    }

    public virtual CircleCollider2D createFixture(CircleCollider2DShape shape, string userData = null)
    {
        return createFixture(shape, userData, gameObject, false);
    }

    /// <summary>
    /// Only removes the collider from the two tables. It does not destroy the component, so the
    /// caller stays responsible for that.
    /// </summary>
    public virtual void deleteFixture(Collider2D collider)
    {
        if (colliderTable.ContainsKey(collider))
        {
            colliderTable.Remove(collider);
        }
		var index = appendcolliderTable.IndexOf(collider);
		if (!IntConvert.isNotFound(index))
		{
			appendcolliderTable.RemoveAt(index);
		}
    }

    public virtual void fixAngle(float radian)
    {
        fixAngle(radian, node);
    }

    /// <summary>
    /// Zero mode sets rotation to fixRotation plus the angle in degrees. Left mode flips scaleX
    /// toward the direction and then sets a tilt. Right mode only flips scaleX and leaves rotation
    /// unchanged. Any other type does nothing. In left mode, a node.scaleX of zero makes the
    /// division by its absolute value produce NaN.
    /// </summary>
    public void fixAngle(float radian, INode node)
    {
        if(_fixAngleType == FixAngleType.Zero)
        {
            node.rotation = fixRotation + FloatConvert.toAngle(radian);
			return;
        }

		if (_fixAngleType == FixAngleType.Left)
		{
			var sign = 1f;
            // The sign follows the horizontal part of the direction. For example, radian = PI
            // gives a cosine of -1, so scaleX turns negative and the node faces left.
            if (Mathf.Cos(radian) < 0)
			{
                sign = -1f;
			}
			updateScaleX(sign, node);

            Vector3 center = bodyCenter;
            var target = new Vector3(center.x + Mathf.Cos(radian), center.y + Mathf.Sin(radian), center.z);
            var targetRadian = Vector3Convert.radian(center, Mathf.Cos(FC.PI_2), Mathf.Sin(FC.PI_2), target);
            var nodeScaleX = node.scaleX;
            // The angle is taken from 90 degrees and given the sign of the flipped scaleX. If
            // targetRadian is 30 degrees and scaleX is negative, angle = (90 - 30) * -1 = -60, so
            // with fixRotation at 0 the rotation becomes 60.
            var angle = (90f - FloatConvert.toAngle(targetRadian)) * nodeScaleX / Mathf.Abs(nodeScaleX);
            node.rotation = (fixRotation + angle) * -1f;

			return;
		}

		if (_fixAngleType == FixAngleType.Right)
		{
			var sign = 1f;
            if (Mathf.Cos(radian) < 0)
			{
                sign = -1f;
			}
			updateScaleX(sign, node);
		}
    }

    /// <summary>
    /// Takes the direction of the current body velocity. fixAngle's scaleX flip therefore follows
    /// the velocity's horizontal sign.
    /// </summary>
    public void fixAngleByLinearVelocity()
    {
        fixAngle(Vector3Convert.radian(getBodyVelocity()));
    }

    public virtual void arriveTarget(Skill skill)
    {

    }

    public virtual void arriveTarget()
    {

    }

    /// <summary>
    /// Hidden units always sit on UnitLayer.Unit. Their own currentLayer is applied once they
    /// become visible.
    /// </summary>
    protected virtual void updateLayer()
    {
        if (_currentLayerDirty)
        {
            currentLayer = originLayer;
            _currentLayerDirty = false;
        }

        if (!nodeExist)
        {
            return;
        }
        node.layer = _visible ? (int)currentLayer : (int)UnitLayer.Unit;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        // All six trigger and collision callbacks wrap their argument in a Contact2D and funnel
        // into one of three phases: begin, presolve or end.
        OnBeginContact(new Contact2D(this, other));
    }

    public void OnTriggerStay2D(Collider2D other)
    {
        OnPresolveContact(new Contact2D(this, other));
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        OnEndContact(new Contact2D(this, other));
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        OnBeginContact(new Contact2D(this, coll));
    }

    public void OnCollisionStay2D(Collision2D coll)
    {
        OnPresolveContact(new Contact2D(this, coll));
    }

    public void OnCollisionExit2D(Collision2D coll)
    {
        OnEndContact(new Contact2D(this, coll));
    }

    private void OnBeginContact(Contact2D contact)
    {
        // The name of the method to call comes from DataUtils, keyed by the other unit's unitType.
        // The same unit can therefore react differently to each kind of unit it touches.
        OnContact(DataUtils.Instance.
                  getBeginContact(contact.otherUnit.unitType), contact);
    }

    private void OnPresolveContact(Contact2D contact)
    {
        OnContact(DataUtils.Instance.
                  getPresolveContact(contact.otherUnit.unitType), contact);
    }

    private void OnEndContact(Contact2D contact)
    {
        OnContact(DataUtils.Instance.
                  getEndContact(contact.otherUnit.unitType), contact);
    }

    private void OnContact(string methodString, Contact2D contact)
    {
        invokeContact(methodString, contact);
    }

    private void OnInitDelegate()
    {
        _delegates0 = new Dictionary<string, Action>();
        _delegates1 = new Dictionary<string, Action<object>>();
        _contactDelegates = new Dictionary<string, Action<Contact2D>>();
    }

    /// <summary>
    /// The first use of a name resolves the method through DataUtils.getMethod and binds it to this
    /// instance as an Action&lt;Contact2D&gt;. The result, even a null one, is cached, so an
    /// unknown name is looked up only once and is then silently ignored.
    /// </summary>
    public void invokeContact(string func, Contact2D contact)
    {
        Action<Contact2D> action = null;
        if (!_contactDelegates.TryGetValue(func, out action))
        {
            MethodInfo mi = DataUtils.getMethod(this, func, true);
            if (mi != null)
            {
                action = (Action<Contact2D>)Delegate.CreateDelegate(typeof(Action<Contact2D>), this, mi);
            }
            _contactDelegates[func] = action;
        }
        if (action == null)
        {
            return;
        }
        action(contact);
    }

    /// <summary>
    /// Only zero or one argument is supported. With two or more arguments nothing is invoked and
    /// false comes back. Because the caches are keyed by name only, the arguments given on the
    /// first call for a name decide which method is bound for every later call.
    /// </summary>
    public bool invokeMethod(string func, object[] ps = null)
    {
        var invoked = false;
        if (ps == null || ps.Length == 0)
        {
            var action = getDelegate0(func, ps);
            if (action != null)
            {
                action();
                invoked = true;
            }
        }
        else if (ps.Length == 1)
        {
            var action = getDelegate1(func, ps);
            if (action != null)
            {
                action(ps[0]);
                invoked = true;
            }
        }
        return invoked;
    }

    private Action getDelegate0(string func, object[] ps)
    {
        return getDelegate<Action>(func, ps, _delegates0);
    }
    private Action<object> getDelegate1(string func, object[] ps)
    {
        return getDelegate<Action<object>>(func, ps, _delegates1);
    }

    /// <summary>
    /// Serves both invokeMethod arities. A name that is not found is cached as null so reflection
    /// does not run again for it.
    /// </summary>
    private T getDelegate<T>(string func, object[] ps, Dictionary<string, T> delegates)
        where T : class
    {
        var action = default(T);
        if (!delegates.TryGetValue(func, out action))
        {
            MethodInfo mi = DataUtils.getMethod(this, func, ps);
            if (mi != null)
            {
                action = Delegate.CreateDelegate(typeof(T), this, mi) as T;
            }
            delegates[func] = action;
        }
        return action;
    }

    public virtual Vector2 getBodyVelocity()
    {
        return velocity;
    }

    public virtual void setBodyPosition(Vector3 position)
    {
        bodyCenter = position;
    }

    public virtual void resetBodyPosition(Vector3 position)
    {
        setBodyPosition(position);
    }

    public virtual void resetRadian(float radian)
    {

    }


    private void setBodyVelocity(Vector2 vel)
    {
        velocity = vel;
    }

    private void setBodyVelocity(float x, float y)
    {
        velocity = new Vector2(x, y);
    }

    /// <summary>
    /// 设置直线速度, 矢量
    /// </summary>
    /// <param name="speed">Speed.</param>
    public virtual void updateLinearVelocity(Vector2 speed, bool fixAngle = true)
    {
        setBodyVelocity(speed);
        if (fixAngle)
        {
            fixAngleByLinearVelocity();
        }
    }

    /// <summary>
    /// 设置直线速度, 标量
    /// </summary>
    /// <param name="speed">Speed.</param>
    /// <param name="fixAngle">If set to <c>true</c> fix angle.</param>
    public virtual void updateLinearVelocity(float speed, float radian, bool fixAngle = true)
    {
        velocitySpeed = speed;
        float vx = Mathf.Cos(radian) * speed;
        float vy = Mathf.Sin(radian) * speed;
        setBodyVelocity(vx, vy);
        if (fixAngle)
        {
            fixAngleByLinearVelocity();
        }
    }

    /// <summary>
    /// 按目标矢量速度移动
    /// </summary>
    /// <param name="speed">Speed.</param>
    /// <param name="targetVec">Target vec.</param>
    /// <param name="fixAngle">If set to <c>true</c> fix angle.</param>
    public virtual void updateLinearVelocity(float speed, Vector2 targetVec, bool fixAngle = true)
    {
        velocitySpeed = speed;

        var radian = Vector2Convert.radian(bodyCenter, targetVec);
        float vx = Mathf.Cos(radian) * speed;
        float vy = Mathf.Sin(radian) * speed;
        setBodyVelocity(vx, vy);
        if (fixAngle)
        {
            fixAngleByLinearVelocity();
        }
    }

    /// <summary>
    /// 移除当前速度
    /// </summary>
    public virtual void removeLinearVelocity()
    {
        velocitySpeed = 0;
        updateLinearVelocity(Vector2.zero, false);
    }


    /// <summary>
    /// 这个方法 只 对父节点 move fixture 有效
    /// </summary>
	public virtual void destroyAllFixtures(bool deleteAll = true)
    {
        foreach (var item in colliderTable)
        {
            var key = item.Key;
			var shouldDestroy = true;
			if (!deleteAll)
			{
				shouldDestroy = !appendcolliderTable.Contains(key);
			}
			if (shouldDestroy)
			{
				GameObject.DestroyImmediate(item.Key);
			}
        }
        colliderTable.Clear();
		if (deleteAll)
		{
			appendcolliderTable.Clear();
		}
    }

    /// <summary>
    /// Destroys only the colliders still listed in colliderTable. appendcolliderTable is just
    /// emptied.
    /// </summary>
    public virtual void forceDestroyAllFixtures()
    {
        foreach (var item in colliderTable)
        {
            GameObject.DestroyImmediate(item.Key);
        }
        colliderTable.Clear();
        appendcolliderTable.Clear();
    }

    /// <summary>
    /// A null key list applies the change to every fixture. Otherwise a fixture matches only when
    /// its userData is in the list, so a fixture with null userData needs null in the list to
    /// match.
    /// </summary>
    public void updateFixturesSensor(bool sensor, List<string> keys = null)
    {
        foreach (var item in colliderTable)
        {
            var fix = item.Key;
            var userData = item.Value;
            if (keys == null || keys.Contains(userData))
            {
                fix.isTrigger = sensor;
            }
        }
    }

    /// <summary>
    /// 设置自由旋转速度
    /// </summary>
    /// <param name="speed">Speed.</param>
    public virtual void updateAngularVelocity(float speed)
    {
        angularVelocity = FloatConvert.toAngle(speed);
    }

    /// <summary>
    /// 取消自由旋转
    /// </summary>
    public virtual void removeAngularVelocity()
    {
        updateAngularVelocity(0);
    }


	public virtual void updateScaleX(float scaleRate)
	{
        updateScaleX(scaleRate, node);
	}

    /// <summary>
    /// Keeps the magnitude of scaleX and takes its sign from scaleRate. With scaleX at 2, a rate of
    /// -1 gives -2, and a rate of 0.5 gives 1.
    /// </summary>
    public virtual void updateScaleX(float scaleRate, INode node)
    {
        var scale_x = node.scaleX;
        scale_x = scaleRate * Mathf.Abs(scale_x);
        node.scaleX = scale_x;
    }

	public virtual void updateScaleY(float scaleRate)
	{
        var scale_y = node.scaleY;
        scale_y = scaleRate * Mathf.Abs(scale_y);
        node.scaleY = scale_y;
	}

    /// <summary>
    /// 速度调整 scale_x
    /// </summary>
    public virtual void updateScaleXByLinearVelocity()
    {
        updateScaleXByLinearVelocity(Mathf.Epsilon);
    }

    /// <summary>
    /// Flips only when the horizontal speed is above rate. vel.x / v is exactly +1 or -1, so with
    /// vx = -3 the node is turned to face left and its size is kept.
    /// </summary>
    public virtual void updateScaleXByLinearVelocity(float rate)
    {
        var vel = velocity;
        var v = Mathf.Abs(vel.x);
        if (v > rate)
        {
            updateScaleX(vel.x / v);
        }
    }

    public virtual void updateScaleByScale(float scale)
    {

    }

    /// <summary>
    /// This and the next three accessors all go through mainNode. They fail after deleteNow and
    /// before getUnit has assigned mainNode.
    /// </summary>
    public NotificationCenter noticeCenter
    {
        get
        {
            return mainNode.noticeCenter;
        }
    }

    public EducationData mainData
    {
        get
        {
            return mainNode.mainData;
        }
    }

    public UnitManager unitMgr
    {
        get
        {
            return mainNode.unitMgr;
        }
    }

    public BattleScene battleScene
    {
        get
        {
            return mainNode.battleScene;
        }
    }

    public virtual string hurtAnime { get { return "hurt"; } }

    public virtual float attack { get { return 0; } }

    /// <summary>
    /// The base version ignores sourceUnit and parameters and passes the amount to the skill
    /// manager first and then to the current state.
    /// </summary>
    public virtual void hurt(float count, Unit sourceUnit = null, 
                             UnitHurtParameters parameters = null)
    {
        skillManager.hurt(count);
        if (needStateMachine)
        {
            stateMachine.currentState.hurt(count);
        }
    }
    public virtual void cure(float count)
    {
		skillManager.cure(count);
		if (needStateMachine)
		{
			stateMachine.currentState.cure(count);
		}
    }

	public void triggerSkillInterval(string type, string tag, bool needReset, Dictionary<string, object> parameters, bool needRemove=false)
	{
        skillManager.triggerSkillInterval(type, tag, needReset, parameters, 0, needRemove);
	}

	public void removeSkillByTag(string tag)
	{
        skillManager.removeSkillByTag(tag);
	}

	public void removeSkillsByTags(HashSet<string> tags)
	{
        skillManager.removeSkillsByTags(tags);
	}

	public void removeSkillByPrefix(string prefix)
	{
        skillManager.removeSkillByPrefix(prefix);
	}

    /// <summary>
    /// 其他数据，用于逻辑用
    /// </summary>
    public UnitOtherData otherData { get; private set; }

    public Unit sourceUnit;

    /// <summary>
    /// Created in prepareCreate, so createUnitObject can only be called from that step onward.
    /// </summary>
    public ExtendList<UnitObject> _unitObjects;

    private void prepareUnitObject()
    {
        _unitObjects = new ExtendList<UnitObject>();
    }

    private void startUnitObject()
    {
        var unitObjects = _unitObjects.ToArray;
        for (int i = 0; i < unitObjects.Length; i++)
        {
            unitObjects[i].start();
        }
    }

    private void updateUnitObject(float dt)
    {
        var unitObjects = _unitObjects.ToArray;
        for (int i = 0; i < unitObjects.Length; i++)
        {
            unitObjects[i].update(dt);
        }
    }

    private void stopUnitObject()
    {
        var unitObjects = _unitObjects.ToArray;
        for (int i = 0; i < unitObjects.Length; i++)
        {
            unitObjects[i].stop();
        }
    }

    /// <summary>
    /// Objects added after a pop do get updates, but start is only called at the next pop.
    /// </summary>
    protected T createUnitObject<T>() where T : UnitObject, new()
    {
        var unitObject = new T();
        unitObject.unit = this;
        _unitObjects.Add(unitObject);
        return unitObject;
    }

	public virtual bool needSortGroup { get { return false; } }
    public SortingGroup sortGroup { get; private set; }
    public virtual GameObject sortGroupGameObject { get { return gameObject; } }
    public virtual int sortGroupSortOrder { get { return 0; } }

    /// <summary>
    /// A new SortingGroup is added on every pop and destroyed on every push. The dirty flag makes
    /// the next update re-read sortGroupSortOrder.
    /// </summary>
    public void startSortGroup()
    {
        if (!needSortGroup)
        {
            return;
        }
        var sortingGroup = sortGroupGameObject.AddComponent<SortingGroup>();
        sortingGroup.sortingLayerName = NGraphics.sortingLayer;
        sortingGroup.sortingOrder = sortGroupSortOrder;
        sortGroup = sortingGroup;
        _sortGroupDirty = true;
    }

    private bool _sortGroupDirty = false;
    private void updateSortGroup(float dt)
    {
        if (_sortGroupDirty)
        {
            _sortGroupDirty = false;
            sortGroup.sortingOrder = sortGroupSortOrder;
        }
    }

    public void stopSortGroup()
    {
        if (!needSortGroup)
        {
            return;
        }
        GameObject.DestroyImmediate(sortGroup);
        sortGroup = null;
    }

    public virtual bool supportStack { get { return false; } }
    public virtual UnitStackObject stackObject { get { return unitMgr.unitStacks[group]; } }

    public bool enterStack { get; private set; }
    /// <summary>
    /// enterStack keeps a unit from being counted twice when pop runs again without a push in
    /// between.
    /// </summary>
    protected void popStack()
    {
        if (!supportStack)
        {
            return;
        }
        if (enterStack)
        {
            return;
        }
        stackObject.count++;
        enterStack = true;
    }

    /// <summary>
    /// Recycling adds the unit to the stack list and decrements the count. Disposing takes it out
    /// of the list if it is there, and only decrements the count when it is not. For example, with
    /// count 3, a push makes it 2 with the unit listed, and a later dispose just removes the unit
    /// from the list.
    /// </summary>
    protected void pushStack(bool dispose)
    {
        if (!supportStack)
        {
            return;
        }
        if (!enterStack && !dispose)
        {
            return;
        }
        var stack = stackObject;
        if (dispose)
        {
            if (stack.stack.Contains(this))
            {
                stack.stack.Remove(this);
            }
            else
            {
                stack.count--;
            }
        }
        else
        {
            stack.stack.Add(this);
            stack.count--;
        }
        enterStack = false;
    }

    /// <summary>
    /// The effective scale is timeScale times timeScaleRate. For example, 0.5 times 2 makes the
    /// skeleton run at 1.
    /// </summary>
    public float timeScaleRate
    {
        get
        {
            return _timeScaleRate;
        }
        set
        {
            _timeScaleRate = value;
            updateTimeScale(_timeScale * _timeScaleRate);
        }
    }

    float _timeScaleRate = 1f;
    float _timeScale = 1f;
    protected float timeScale
    {
        get
        {
            return _timeScale;
        }
        set
        {
            _timeScale = value;
            updateTimeScale(_timeScale * _timeScaleRate);
        }
    }
    /// <summary>
    /// Only a present skeleton animation is affected. Sprite units ignore the time scale in the
    /// base class.
    /// </summary>
    protected virtual void updateTimeScale(float ts)
    {
		if (sa != null)
		{
            sa.timeScale = ts;
		}
    }

    /// <summary>
    /// 被判断选中
    /// </summary>
    public virtual void click()
    {
        if (needStateMachine)
        {
            stateMachine.currentState.click();
        }
    }

    public virtual bool checkInCheckArea(Vector2 p)
    {
        return checkInArea(p);
    }

    /// <summary>
    /// Uses the node size and bodyCenter, so a live node is needed. Subclasses can widen the test
    /// through checkInCheckArea.
    /// </summary>
    public virtual bool checkInArea(Vector2 p)
    {
        var rect = new Rect();
        var size = this.size;
        // The empty rect's center set puts its corner at bodyCenter minus half the size; the size
        // set then keeps that corner, so the tested area is centred on the body.
        rect.center = bodyCenter - size * 0.5f;
        rect.size = size;
        return rect.Contains(p);
    }
}
