/*
 * Runs the education screen as a FairyGUI component. Once built from its package, it sets up
 * notifications, NTP time sync, ads, object pools, player data, UI refresh triggers, buttons, a
 * battle camera and scene, and the unit manager, then ticks itself through Timers. Each frame
 * GameUpdate runs update and then lateUpdate: data is advanced, a status machine steps Prepare to
 * Start to Progress over successive frames, and a late pass runs every UI refresh marked dirty.
 * Battle rendering uses its own orthographic camera and a BattleScene object whose update events
 * are forwarded to the unit manager and the battle node. OnDestroy tears the subsystems down in
 * roughly reverse order, and the static Instance points at this node from Awake until OnDestroy.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using Spine.Unity;
using UnityEngine;

namespace EducationUI
{
    /// <summary>
    /// Root component for the education screen; a later Awake on another instance replaces the
    /// static Instance, and OnDestroy on any instance clears it.
    /// </summary>
    public class EducationNode : GComponent
    {
        private float interstitialAdTime = 60;

        /// <summary>
        /// Seconds accumulated by lateUpdateAds since startAds last reset it to zero.
        /// </summary>
        private float interstitialAdDelay;

        /// <summary>
        /// Callback of the rewarded ad in flight; a new playRewardedVideoAd call overwrites it, so
        /// only the latest request's callback is invoked when a result arrives.
        /// </summary>
        private System.Action<bool> _adsResultCallback;

        private Camera _battleCamera;

        /// <summary>
        /// Starts at None; startBattle moves it to Prepare, and the battleState setter never leaves
        /// End stored.
        /// </summary>
        private int _battleState = BattleStatus.None;

        /// <summary>
        /// Gate for clock-offset resyncs: ntpUpdateNetworkStatus starts one only while this is 0,
        /// and both a sync failure and an application pause put it back to 0.
        /// </summary>
        public int restNtpTimeCount = 0;

        /// <summary>
        /// NTP state machine, moved by networkStatus, the sync success and failure handlers,
        /// ntpUpdateNetworkStatus and ntpUpdate.
        /// </summary>
        public NTPNetworkStatus ntpStatus = NTPNetworkStatus.None;

        /// <summary>
        /// Counts failures that moved ntpStatus into ShowWindow or ReShowWindow; a successful sync
        /// resets it to 0.
        /// </summary>
        public int showNTPwindowCount;

        /// <summary>
        /// Elapsed time accumulated by ntpUpdate while ntpStatus is Timeing, compared against 60
        /// before a retry.
        /// </summary>
        private float _currentNTPDelay = 0f;

        /// <summary>
        /// Controller 0 of this component; the code selects its "Education" page at startup and its
        /// "Battle" page when a stage starts.
        /// </summary>
        public Controller uiStatus;

        public EducationTopBgNode bgNode;

        public GComponent locusAnimationNode;

        public BattleNode battleNode;

        public BattleResultNode resultNode;

        public EducationUINode uiNode;

        public GButton testButton;

        public SettingBtn settingBtn;

        private void startAds()
        {
            // The four subscriptions made here are removed by stopAds, so add or remove them in
            // pairs. changeNetworkEvent is also cleared wholesale by stopNtp.
            SingletonData<AdsManager>.Instance.requestAdTimeoutEvent += onRequestAdTimeout;
            SingletonData<AdsManager>.Instance.playAdResultEvent += onPlayAdResult;
            Global.OnPause += OnApplicationPauseAds;
            changeNetworkEvent += Handle_ChangeNetworkEvent;

            // Clears any callback left from an earlier session so a late result cannot reach it.
            _adsResultCallback = null;

            interstitialAdDelay = 0;
        }

        private void stopAds()
        {
            // OnDestroy calls this before stopNtp, so the handler is removed individually before
            // the event is nulled.
            changeNetworkEvent -= Handle_ChangeNetworkEvent;
            SingletonData<AdsManager>.Instance.playAdResultEvent -= onPlayAdResult;
            SingletonData<AdsManager>.Instance.requestAdTimeoutEvent -= onRequestAdTimeout;
            Global.OnPause -= OnApplicationPauseAds;
        }
        
        private void OnApplicationPauseAds(bool pauseStatus)
        {
            // Global.OnPause also drives OnApplicationPause in the NTP region; the two handlers
            // are subscribed independently.
            if (pauseStatus)
            {
                SingletonData<AdsManager>.Instance.onPause();
            }
            else
            {
                SingletonData<AdsManager>.Instance.onResume();
            }
        }

        private void Handle_ChangeNetworkEvent()
        {}

        private void onRequestAdTimeout(AdsType type)
        {
            // Only rewarded-ad timeouts surface an error notice; other ad types time out without
            // one.
            if (type == AdsType.RewardedAd)
            {
                Global.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ADS_NOT_PLAY, false);
            }
        }

        private void onPlayAdResult(string adScene, string adClickButton, AdsType type, bool result)
        {
            // Only successful plays with a non-null scene are logged; the caller's reward handling
            // goes through SafeAdResultCallback instead.
            if (result == true)
            {
                if (adScene != null)
                {
                    Debug.Log("onPlayAdResult, adScene: " + adScene);
                }
                
            }
            
        }
        
        public bool playRewardedVideoAd(string adScene, string adClickButton, System.Action<bool> resultCallback = null)
        {
            // With ads removed, the reward is granted at once and false is returned, because no ad
            // was shown. Callers must not treat false alone as a failure.
            if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
            {
                resultCallback?.Invoke(true);

                return false;
            }

            // Stored before the show call so SafeAdResultCallback can find it whenever the ads
            // manager reports back.
            _adsResultCallback = resultCallback;
            
            bool result = SingletonData<AdsManager>.Instance.ShowRewardedVideoAd(adScene, adClickButton, SafeAdResultCallback);
            // The engine is paused only when the ads manager accepted the request;
            // SafeAdResultCallback resumes it.
            if (result == true)
            {
                pauseEngine();
            }

            return result;
        }
        
        protected void SafeAdResultCallback(bool result)
        {
            // Keeps an exception from the caller's callback out of the ads manager. If the
            // callback throws, resumeEngine is skipped because it sits in the same try block.
            try
            {
                _adsResultCallback?.Invoke(result);
                resumeEngine();
            }
            catch (Exception e)
            {
                Debug.LogWarning($"AdCallback: error > {e.Message} stacktrace: {e.StackTrace}");
            }
        }

        public void playInterstitialAd(string adScene, string adClickButton)
        {
            // In the "main" scene, players below level 10 return here.
            if (SingletonData<SettingManager>.Instance.currentSceneName == "main")
            {
                if (mainData.userData.userLevel < 10)
                {
                    return;
                }
            }
        }
        
        private void lateUpdateAds(float dt)
        {
            // Adds frame time to the interstitial delay; startAds puts it back to zero.
            interstitialAdDelay += dt;
        }

        public void runGoldCollectAnimation(GObject startObj)
        {
            ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("resource", Resource.Gold);
        }

        private void runGoldCollectAnimation(GObject startObj, ObjectConfig objectData, Vector2 endPos, bool callback)
            
        {
            // Start point is the center of startObj, converted into GRoot coordinates so it
            // matches endPos's space for the locus animation.
            Vector2 startPos = startObj.TransformPoint(startObj.size * 0.5f, GRoot.inst);
            var node = Global.Instance.SetLocusAnimation(startPos, endPos, objectData, true, false, 1f, "locus2");
            // The gold UI is marked dirty only when an animation node was created and callback is
            // true, after that node's delay, so the counter refresh waits for the animation.
            if (node != null && callback == true)
            {
                FairyGUIAction.runDelayAction(this, node.delay, () =>
                {
                    updateGoldUI();
                });
            }
        }

        public void runGemAnimation(GComponent gemNode, float angle = 30f)
        {
            // Starts 10% into the gem node's size from its top-left. Example: a 100x80 node at
            // (200,300) gives (210,308) in parent space, then converted to GRoot.
            Vector2 startPos = gemNode.xy + gemNode.size * 0.1f;
            startPos = gemNode.parent.TransformPoint(startPos, GRoot.inst);
            var anim = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_417", 2);
            // The effect is parented to this component and given the same root-space position,
            // rotated by angle (30 degrees by default).
            AddChild(anim.graph);
            anim.meshRenderer.sortingLayerName = "30";
            anim.graph.xy = startPos;
            anim.graph.rotation = angle;
            var countNode = gemNode.GetChild("countLabel");
            anim.runRemoveActionByAnimation("ui2");
            var seq = FairyGUIAction.CreateSequence(countNode);
            // The count label pulses to 1.3x in 0.1 s and back to 1.0x in 0.1333 s, about 0.233 s
            // per pulse; three loops take about 0.7 s.
            seq.Append(GObjectConvert.DoTweenScale(countNode, Vector2.one * 1.3f, 0.1f));
            seq.Append(GObjectConvert.DoTweenScale(countNode, Vector2.one * 1.0f, 0.13333334f));
            seq.SetLoops<Sequence>(3);
        }

        public BattleScene battleScene { get; private set; }

        public Camera battleCamera
        {
            get { return _battleCamera; }
        }

        public int battleState
        {
            get { return _battleState; }
            set
            {
                // Equal values return early, so repeated assignments have no side effects.
                if (_battleState == value)
                {
                    return;
                }

                _battleState = value;
                // End is transient: storing it re-enters the setter with Prepare, which differs
                // from End, so the recursion stops after one step and Prepare is what remains.
                if (battleState == BattleStatus.End)
                {
                    battleState = BattleStatus.Prepare;
                }
            }
        }

        private void startBattle()
        {
            // Order matters: battle data is prepared, pools are registered, the camera is created
            // and then the scene, before battle and result nodes get their back-reference.
            SingletonData<DataUtils>.Instance.battlePrepare();
            initTrashMan();
            awakeTrashMan();

            awakeBattleCamera();
            awakeBattleScene();

            // From the initial None this stores Prepare, the only state in which startBattleGame
            // proceeds.
            battleState = BattleStatus.Prepare;
            battleNode.mainNode = this;
            resultNode.mainNode = this;
        }

        private void stopBattle()
        {
            // Because of the setter, battleState ends up Prepare, not End, after this line.
            battleState = BattleStatus.End;

            destroyBattleScene();

            disposeTrashMan();
            destroyBattleCamera();
            SingletonData<DataUtils>.Instance.battleClear();
        }

        private void updateBattle(float dt)
        {
        }

        public void startBattleGame(StageConfig config)
        {
            // Only a Prepare state may start a battle. A second stage click while in Battle is
            // ignored until startEducationGame or stopBattle returns to Prepare.
            if (battleState != BattleStatus.Prepare)
            {
                // 不可用
                return;
            }

            uiStatus.selectedPage = "Battle";
            battleState = BattleStatus.Battle;
            battleNode.startBattle(config);
        }

        public void startEducationGame()
        {
            // Returns when already Prepare. From Battle (or the initial None) it switches to the
            // "Education" page and stores Prepare, so startBattleGame works again.
            if (battleState == BattleStatus.Prepare)
            {
                return;
            }

            uiStatus.selectedPage = "Education";
            battleState = BattleStatus.Prepare;
        }

        private void initTrashMan()
        {
            // The prefab is instantiated from file. The component found here is only logged;
            // disposeTrashMan later reaches the object through TrashMan.instance, not through a
            // field.
            Transform t = GameObject.Instantiate(SingletonData<FileUtils>.Instance.LoadFromFile<Transform>("TrashManObject.prefab"));
            TrashMan trashMan = t.gameObject.GetComponent<TrashMan>();
            Debug.Log("trashMan " + trashMan);
        }

        private void disposeTrashMan()
        {
            // Repeated calls return early once TrashMan.instance has been cleared below.
            if (TrashMan.instance == null)
            {
                return;
            }
            GameObject.Destroy(TrashMan.instance.gameObject);
            TrashMan.instance = null;
        }

        private void awakeTrashMan()
        {
            // Registers recycle bins for six object kinds; the plain "Node" bin preallocates 10
            // instances, the rest use the default 5.
            awakeTrashMan(GameObjectCreate.create<UnitContactNode>(UnitNode.contactClassName).gameObject);
            awakeTrashMan(GameObjectCreate.create<UnitNode>(UnitNode.className).gameObject);
            awakeTrashMan(GameObjectCreate.create<CCNode>("Node").gameObject, 10);
            awakeTrashMan(GameObjectCreate.create<CCSprite>("Sprite").gameObject);
            awakeTrashMan(GameObjectCreate.create<CCLabelTTF>("Label").gameObject);
            awakeTrashMan(GameObjectCreate.create<CCNodeColor>("NodeColor").gameObject);
        }

        public void awakeTrashMan(GameObject go, int instancesToPreallocate = 5)
        {
            // Each bin is created with cullExcessPrefabs enabled and the given preallocation
            // count.
            TrashMan.manageRecycleBin(new TrashManRecycleBin()
            {
                prefab = go,
                instancesToPreallocate = instancesToPreallocate,
                cullExcessPrefabs = true
            });
        }

        private void awakeBattleScene()
        {
            // The BattleScene's four update events forward to unitMgr, which startUnit creates
            // after startBattle in Awake. The handlers need unitMgr to exist by the time the scene
            // raises them.
            GameObject battleSceneObject = new GameObject("BattleScene");
            battleScene = battleSceneObject.AddComponent<BattleScene>();
            battleScene.updateEvent += battleUpdateEvent;
            battleScene.midUpdateEvent += battleMidUpdateEvent;
            battleScene.lateUpdateEvent += battleLateUpdateEvent;
            battleScene.fixedUpdateEvent += battleFixedUpdateEvent;

            float scale = SingletonData<BattleUtils>.Instance.unitsPerPixel;
            // The scene root is scaled uniformly by unitsPerPixel so battle content laid out in
            // pixels maps into world units. The container keeps scale 1 and is shifted by the
            // shared offset.
            battleScene.transform.localScale = new Vector3(scale, scale, scale);
            battleScene.container.scale = 1;
            battleScene.container.xy += SingletonData<BattleUtils>.Instance.offset;

            SingletonData<BattleUtils>.Instance.refreshZorder(true, battleScene);
        }

        private void destroyBattleScene()
        {
            // Handlers are removed before the object is destroyed so nothing keeps references to
            // this node through the scene's events.
            battleScene.updateEvent -= battleUpdateEvent;
            battleScene.midUpdateEvent -= battleMidUpdateEvent;
            battleScene.lateUpdateEvent -= battleLateUpdateEvent;
            battleScene.fixedUpdateEvent -= battleFixedUpdateEvent;

            // The "BattleScene" GameObject created in awakeBattleScene goes with its component.
            UnityEngine.Object.DestroyImmediate(battleScene.gameObject);
            battleScene = null;
        }

        private void awakeBattleCamera()
        {
            // Early return keeps a single battle camera; destroyBattleCamera clears the field so a
            // later call can create a new one.
            if (_battleCamera != null)
            {
                return;
            }

            int layer = LayerMask.NameToLayer("UI");

            Camera battleCamera = new GameObject("BattleCamera").AddComponent<Camera>();
            battleCamera.depth = 0.0f;
            battleCamera.cameraType = CameraType.Game;
            battleCamera.clearFlags = CameraClearFlags.Skybox;
            battleCamera.tag = "MainCamera";
            battleCamera.enabled = true;
            battleCamera.orthographic = true;
            battleCamera.backgroundColor = Color.gray;
            // Excludes the "UI" layer so this camera does not also draw the FairyGUI layer.
            battleCamera.cullingMask = ~(1 << layer);
            // With the camera at z 0, the clip range from -30 to 30 renders objects within 30
            // units on either side of its plane.
            battleCamera.nearClipPlane = -30.0f;
            battleCamera.farClipPlane = 30.0f;

            // resetView runs first because the size computed next reads unitsPerPixel and scale
            // from the same BattleUtils instance.
            SingletonData<BattleUtils>.Instance.resetView(Screen.width, Screen.height);
            // Screen.height / 2 is integer division, so an odd height drops half a pixel: 2667
            // gives 1333. With height 2668, unitsPerPixel 0.01 and scale 1, the size is 13.34.
            battleCamera.orthographicSize = Screen.height / 2 * SingletonData<BattleUtils>.Instance.unitsPerPixel * SingletonData<BattleUtils>.Instance.scale;
            // x is half the visible width and y half the height, which puts the view's bottom-left
            // corner at world origin. Example: size 13.34 on 1500x2668 gives x = 13.34 * 1500 /
            // 2668 = 7.5.
            battleCamera.transform.localPosition = new Vector3(battleCamera.orthographicSize * Screen.width / Screen.height, battleCamera.orthographicSize, 0);

            _battleCamera = battleCamera;
        }

        private void destroyBattleCamera()
        {
            if (_battleCamera == null)
            {
                return;
            }

            // DestroyImmediate removes the camera's GameObject at once. The view is then reset to
            // zero size so BattleUtils no longer reflects a live camera.
            UnityEngine.Object.DestroyImmediate(_battleCamera.gameObject);
            _battleCamera = null;

            SingletonData<BattleUtils>.Instance.resetView(0, 0);
        }

        public void assimilateCamera(Camera camera)
        {
            // Reads _battleCamera directly, so it must only be called while the battle camera
            // exists, between awakeBattleCamera and destroyBattleCamera.
            camera.orthographic = true;
            camera.orthographicSize = _battleCamera.orthographicSize;
            camera.transform.position = _battleCamera.transform.position;
        }

        private void battleUpdateEvent(float dt)
        {
            unitMgr.update(dt);
        }

        private void battleMidUpdateEvent(float dt)
        {
            // In the mid pass, units advance first and the battle node updates afterwards, so it
            // sees this step's unit state.
            unitMgr.midUpdate(dt);
            this.battleNode.updateBattle(dt);
        }

        private void battleLateUpdateEvent(float dt)
        {
            unitMgr.lateUpdate(dt);
        }

        private void battleFixedUpdateEvent(float dt)
        {
            unitMgr.fixedUpdate(dt);
        }

        private void startButton()
        {
            testButton.onClick.Add(testBtnEvent);
            // The test button is hidden unless the test tool is supported. Its handler checks the
            // same flag again before opening the window.
            testButton.visible = CommonConfig.supportTestTool;
            settingBtn.onClick.Add(settingBtnEvent);
        }

        private void stopButton()
        {
            
        }

        private void settingBtnEvent()
        {
            SingletonData<PopupManager>.Instance.ShowWindow(new SettingWindow());
        }

        private void testBtnEvent()
        {
            if (CommonConfig.supportTestTool)
            {
                SingletonData<PopupManager>.Instance.ShowWindow(new TestWindow());
            }
        }
        
        public const string URL = "ui://i5c3g3lsgwnt0";

        public static Vector3 OriginSize = new Vector3(1500, 2668, 0);
        
        /// <summary>
        /// Set in Awake and cleared in OnDestroy.
        /// </summary>
        public static EducationNode Instance = null;

        public EducationData mainData { get; private set; }

        private void startData()
        {
            // mainData gets a back-reference to this node. It is created before startUI, which
            // reads stageDataRoot to size the stage list.
            mainData = new EducationData() { mainNode = this };
            mainData.preload();
            mainData.changeResourceEvent += onChangeResource;
            mainData.changeUserDataEvent += onChangeUserData;
            mainData.changeLevelEvent += onChangeLevelEvent;
            mainData.changeExpEvent += MainData_ChangeExpEvent;
        }

        private void startDataOver()
        {
            // Runs last in Awake, after units exist, and passes whether this is the first login.
            mainData.preloadOver(SingletonData<SettingManager>.Instance.firstLogin);
        }

        private void stopData()
        {
            mainData.stop();
        }

        private void onChangeResource(int id)
        {
            // Resource ids other than gold and gem cause no UI refresh.
            if (id == Resource.Gold)
            {
                updateGoldUI();
            }
            else if (id == Resource.Gem)
            {
                updateGemUI();
            }
        }

        private void onChangeUserData()
        {
            updateUserUI();
        }

        private void onChangeLevelEvent(int level)
        {
        }

        #region EducationNode interface

        private void MainData_ChangeExpEvent()
        {
            updateUserUI();
        }

        
        public void startEntrance()
        {
            SingletonData<PopupManager>.Instance.TriggerPopupOption();
        }
        
        #endregion

        public override void ConstructFromResource()
        {
            // The base call builds the children, which runs ConstructFromXML, so all child fields
            // are bound before Awake starts the subsystems.
            base.ConstructFromResource();

            Common.PropertyTestLog("Profile EducationNode base ConstructFromResource ");

            Awake();
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Child indexes 0 to 6 must match the component layout in the package. Each explicit
            // cast throws if a child at that index has a different type.
            uiStatus = GetControllerAt(0);
            bgNode = (EducationTopBgNode)GetChildAt(0);
            locusAnimationNode = (GComponent)GetChildAt(1);
            battleNode = (BattleNode)GetChildAt(2);
            resultNode = (BattleResultNode)GetChildAt(3);
            uiNode = (EducationUINode)GetChildAt(4);
            testButton = (GButton)GetChildAt(5);
            settingBtn = (SettingBtn)GetChildAt(6);
        }

        public override void Dispose()
        {
            Debug.Log("EducationNode Dispose");
            base.Dispose();
        }

        private void Awake()
        {
            // The startup order below matters: data before UI (stage list size), UI and buttons
            // before battle, units before startDataOver.
            Instance = this;

            Global.OnFocus += OnApplicationFocus;
            this.onAddedToStage.Add(AddedToStage);
            this.onRemovedFromStage.Add(RemovedFromStage);

            startNotification();
            startNtp();
            startAds();
            startStack();
            startData();
            startUI();
            startButton();
            startBattle();
            startUnit();
            startDataOver();

            // The next GameUpdate sees Prepare and calls battleBegin, which moves the status on to
            // Start.
            status = GameStatus.Prepare;
            // GameUpdate is called every frame from here until OnDestroy removes it.
            Timers.inst.AddUpdate(GameUpdate);
        }

        public void start()
        {
            // 匹配玩家数据到场景
            unitMgr.start();

            SingletonData<PopupManager>.Instance.TriggerPopupOption();
        }

        private void AddedToStage()
        {
            Debug.Log("AddedToStage");
            // Notification work happens only on first login. Registration is guarded by a stored
            // flag so it runs at most once while the flag stays set, but login scheduling runs on
            // every first-login stage add.
            if (SingletonData<SettingManager>.Instance.firstLogin)
            {
                String registerNotificationKey = "RegisterNotifcation";
                // Register Notification
                if (Common.BoolFromUserDefaults(registerNotificationKey) == false)
                {
                    SingletonData<NotificationManager>.Instance.Register();
                    Common.SetBoolToUserDefaults(true, registerNotificationKey);
                }
                // Schedule Notification
                SingletonData<NotificationManager>.Instance.HandleLogin();
            }

            // Popups are checked on every add to the stage, first login or not.
            mainData.checkPopup();
        }

        private void RemovedFromStage()
        {
        }

        public void OnDestroy()
        {
            // Makes repeated calls return early. Setting Over below also runs overGame through the
            // status setter.
            if (status == GameStatus.Over)
            {
                return;
            }
            // The frame callback is removed first so no update runs against subsystems being
            // stopped.
            Timers.inst.Remove(GameUpdate);
            status = GameStatus.Over;
            stopUI();
            stopButton();
            stopUnit();
            stopData();
            stopAds();
            stopNtp();
            stopNotification();
            stopStack();
            stopBattle();
            this.onAddedToStage.Remove(AddedToStage);
            this.onRemovedFromStage.Remove(RemovedFromStage);
            Global.OnFocus -= OnApplicationFocus;
            Instance = null;
            Debug.Log("EducationNode OnDestroy");
        }

        private void playShopSFX()
        {
            SoundManager.playSFX("ShopBGM", 1);
        }

        private void OnApplicationFocus(bool focusStatus)
        {
            // Losing focus schedules the login notification, but only when notifications are
            // allowed.
            if (!focusStatus && SingletonData<NotificationManager>.Instance.GetNotificationsAllowed())
            {
                SingletonData<NotificationManager>.Instance.ScheduleLogin();
            }
        }

        #region Notification

        public NotificationCenter noticeCenter
        {
            get { return NotificationCenter.Default; }
        }

        private void startNotification()
        {
        }

        private void stopNotification()
        {
            // Removes every NotificationCenter registration held by this node.
            noticeCenter.RemoveRegister(this);
        }
        #endregion

        #region NTP

        private bool _networkStatus;

        public event System.Action changeNetworkEvent;

        public bool networkStatus
        {
            get { return _networkStatus; }
            set
            {
                // Equal values return early, so changeNetworkEvent fires only on a real change.
                if (_networkStatus == value)
                {
                    return;
                }
                Debug.Log("当前网络状态 " + _networkStatus.ToString());
                _networkStatus = value;
                if (changeNetworkEvent != null)
                {
                    changeNetworkEvent();
                }

                Debug.Log("修改后网络状态 " + _networkStatus.ToString());

                // Only a change to connected triggers a resync. ReShowWindow is set first, so the
                // success handler shows its notice.
                if (_networkStatus == true)
                {
                    ntpStatus = NTPNetworkStatus.ReShowWindow;
                    NTPManger.Instance.checkSynchronizeTime();
                }
            }
        }


 

        private void startNtp()
        {
            ntpStatus = NTPNetworkStatus.None;
            // Sets the backing field directly, so no change event fires and no sync starts during
            // startup.
            _networkStatus = NTPManger.ConnectionEnabled();
            NTPManger.Instance.synchronizeStartEvent += NTPTimeSynchronizeStartEvent;
            NTPManger.Instance.synchronizeSuccEvent += NTPTimeSynchronizeSuccEvent;
            NTPManger.Instance.synchronizeFailEvent += NTPTimeSynchronizeFailEvent;
            Global.OnPause += OnApplicationPause;
        }

        private void stopNtp()
        {
            NTPManger.Instance.synchronizeStartEvent -= NTPTimeSynchronizeStartEvent;
            NTPManger.Instance.synchronizeSuccEvent -= NTPTimeSynchronizeSuccEvent;
            NTPManger.Instance.synchronizeFailEvent -=NTPTimeSynchronizeFailEvent;
            Global.OnPause -= OnApplicationPause;
            // Nulls the event, removing every subscriber, including any not added by this class.
            changeNetworkEvent = null;
        }

        private void NTPTimeSynchronizeStartEvent()
        {
            Debug.Log("开始 NTPTimeSynchronizeStartEvent");
        }

        private void NTPTimeSynchronizeSuccEvent()
        {
            Debug.Log("成功 NTPTimeSynchronizeSuccEvent");
            // The success notice appears only while the "GameEducationMainNode" window is open and
            // the sync was not started by the offset check.
            if (SingletonData<PopupManager>.Instance.GetWindow("GameEducationMainNode") != null)
            {
                if (ntpStatus != NTPNetworkStatus.Offset)
                {
                    Global.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("连接成功"), default(Vector2), false);
                }
            }
            
            // Any success returns the machine to None and clears the failure count, so the next
            // ntpUpdate checks again.
            ntpStatus = NTPNetworkStatus.None;
            showNTPwindowCount = 0;

        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // Resetting on pause lets ntpUpdateNetworkStatus start another offset resync after
                // the app resumes.
                restNtpTimeCount = 0;
            }
        }

        private void NTPTimeSynchronizeFailEvent()
        {
            Debug.Log("失败 NTPTimeSynchronizeFailEvent");
            restNtpTimeCount = 0;
            // With the window closed or a guide running, the failure is parked in Timeing and
            // ntpUpdate retries after 60 of accumulated time.
            if (SingletonData<PopupManager>.Instance.GetWindow("GameEducationMainNode") == null ||
                DataHandler<GuideDataHandler>.Instance.IsGuiding)
            {
                ntpStatus = NTPNetworkStatus.Timeing;
                return;
            }

            // None moves to ShowWindow and ReShowWindow or Offset move to ReShowWindow, each
            // counting one failure. ShowWindow and Timeing keep their state and the count
            // unchanged.
            if (ntpStatus != NTPNetworkStatus.ShowWindow &&
                ntpStatus != NTPNetworkStatus.Timeing)
            {
                if (ntpStatus == NTPNetworkStatus.None)
                {
                    ntpStatus = NTPNetworkStatus.ShowWindow;
                }
                else 
                {
                    ntpStatus = NTPNetworkStatus.ReShowWindow;
                }

                showNTPwindowCount++;
            }
        }

        public void ntpUpdateNetworkStatus()
        {
            // Assigning through the property fires changeNetworkEvent and, on reconnection, a
            // resync.
            networkStatus = NTPManger.ConnectionEnabled();
            // Example: an offset of -4000 has magnitude 4000, at least 3600, so if no sync is
            // running and the gate is 0, one resync starts in Offset mode. Later calls skip it
            // until a failure or pause resets the gate.
            if(Math.Abs(NTPManger.Instance._networkOffset) >= 3600d && !NTPManger.Instance.isSynchronize)
            {
                if(restNtpTimeCount == 0)
                {
                    restNtpTimeCount++;
                    ntpStatus = NTPNetworkStatus.Offset;
                    NTPManger.Instance.checkSynchronizeTime();
                }

            }

        }

        public void ntpUpdate(float elapsed)
        {
            Debug.Log("ntpUpdate this.ntpStatus " + ntpStatus);

            // In None a sync check is requested on every call. States other than None and Timeing
            // do nothing here.
            if (ntpStatus == NTPNetworkStatus.None)
            {
                NTPManger.Instance.checkSynchronizeTime();
            }
            else if (ntpStatus == NTPNetworkStatus.Timeing)
            {
                // Example: with elapsed 25 per call the sum reads 25, 50, then 75, so the third
                // call retries.
                _currentNTPDelay += elapsed;
                // Timeing retries every 60 seconds of accumulated elapsed time; the accumulator restarts
                // from 0 without carrying over the excess.
                if (_currentNTPDelay >= 60)
                {
                    _currentNTPDelay = 0;

                   ntpStatus = NTPNetworkStatus.ReShowWindow;
                    NTPManger.Instance.checkSynchronizeTime();

                }
            }
        }
        #endregion

        #region Stack

        /// <summary>
        /// One pool per GObjectStack id, so recycled nodes of different kinds never mix.
        /// </summary>
        private GObjectPool[] _gObjectStacks;

        private void startStack()
        {
            _gObjectStacks = new GObjectPool[GObjectStack.Max];
            for (int i = 0; i < GObjectStack.Max; i++)
            {
                // Each pool is parented under Global's GameObject transform.
                _gObjectStacks[i] = new GObjectPool(Global.Instance.gameObject.transform);
            }
        }

        private void stopStack()
        {
            foreach (var item in _gObjectStacks)
            {
                // Clears the pools but keeps the array, so push and pop still index valid pools
                // afterwards.
                item.Clear();
            }
        }

        public void pushHumanNode(GObject node)
        {
            pushGObject(node, GObjectStack.HumanNodeId);
        }

        public HumanNode popHumanNode()
        {
            return popGObject<HumanNode>(GObjectStack.HumanNodeId);
        }

        public void pushUnitTextNode(GObject node)
        {
            pushGObject(node, GObjectStack.UnitTextNodeId);
        }

        public UnitTextNode popUnitTextNode()
        {
            return popGObject<UnitTextNode>(GObjectStack.UnitTextNodeId);
        }

        public void pushBattlePhotoNode(GObject node)
        {
            pushGObject(node, GObjectStack.BattlePhotoNodeId);
        }

        public BattlePhotoNode popBattlePhotoNode()
        {
            return popGObject<BattlePhotoNode>(GObjectStack.BattlePhotoNodeId);
        }

        public void pushBattleShowRewardNode(GObject node)
        {
            pushGObject(node, GObjectStack.BattleShowRewardNodeId);
        }

        public BattleShowRewardNode popBattleShowRewardNode()
        {
            return popGObject<BattleShowRewardNode>(GObjectStack.BattleShowRewardNodeId);
        }

        public void pushGObject(GObject o, int index)
        {
            // The node goes back to the pool before it is detached from its parent. index must be
            // a GObjectStack id below Max.
            _gObjectStacks[index].ReturnObject(o);
            FairyGUIChild.removeFromParent(o);
        }

        public T popGObject<T>(int index) where T : GObject
        {
            // The pool is given the package URL stored for the same id, which it can use to create
            // a node when it has none.
            GObject o = _gObjectStacks[index].GetObject(GObjectStack.Urls.objectValue(index));
            if (o != null)
            {
                o.visible = true;
            }

            // The as cast yields null when the pooled object is not a T, so callers get null
            // rather than an exception.
            return o as T;
        }


        #endregion

        #region GameMain

        private int _pauseCount;

        private bool _paused;

        public int pauseCount
        {
            get { return _pauseCount; }
            private set
            {
                if (_pauseCount == value)
                {
                    return;
                }

                _pauseCount = value;
                // paused is derived from the count, so nested pausers only resume the game when
                // the last one decrements.
                paused = _pauseCount > 0;
            }
        }

        public bool paused
        {
            get { return _paused; }
            private set
            {
                // Equal values return early, so pauseGame and resumeGame run only on real
                // transitions.
                if (_paused == value)
                {
                    return;
                }

                _paused = value;
                if (_paused)
                {
                    pauseGame();
                }
                else
                {
                    resumeGame();
                }
            }
        }

        private GameStatus _status;

        // 切换游戏状态
        public GameStatus status
        {
            get { return _status; }
            // Each change runs one hook for Start, Progress, Stop or Over; Prepare and equal
            // values run none.
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                if (_status == GameStatus.Start)
                {
                    startGame();
                }
                else if (_status == GameStatus.Progress)
                {
                    progressGame();
                }
                else if (_status == GameStatus.Stop)
                {
                    stopGame();
                }
                else if (_status == GameStatus.Over)
                {
                    overGame();
                }
            }
        }


        public void increasePauseCount()
        {
            pauseCount++;
        }

        public void decreasePauseCount()
        {
            // Decrementing below zero keeps paused false, and the same number of extra increments
            // is then needed before a pause takes effect.
            pauseCount--;
        }

        private void pauseGame()
        {
            unitMgr.pauseAllUnits();
            // With timeScale 0, Time.deltaTime is 0, so GameUpdate keeps running but passes a zero
            // dt to data and battle updates.
            Time.timeScale = 0;
        }

        private void resumeGame()
        {
            unitMgr.resumeAllUnits();
            Time.timeScale = 1;
        }

        public void pauseEngine()
        {
        }

        public void resumeEngine()
        {
        }

        private void startGame()
        {
        }

        private void progressGame()
        {
        }

        private void stopGame()
        {
        }

        private void overGame()
        {
        }

        private void battleBegin()
        {
            // Called from update while in Prepare; startUpdate then moves Start to Progress on the
            // following frame.
            status = GameStatus.Start;
        }

        // 更新节点
        private void GameUpdate(object param = null)
        {
            // Time.deltaTime is scaled, so it is 0 while the game is paused.
            float dt = Time.deltaTime;
            update(dt);
            lateUpdate(dt);
        }

        // 大逻辑
        private void update(float dt)
        {
            // Data updates every frame regardless of the game status.
            mainData.update(dt);

            // The status moves Prepare to Start in one frame and Start to Progress in the next;
            // only Progress updates the battle.
            if (_status == GameStatus.Prepare)
            {
                battleBegin();
            }
            else if (_status == GameStatus.Start)
            {
                startUpdate(dt);
            }
            else if (_status == GameStatus.Progress)
            {
                progressUpdate(dt);
            }
            else if (_status == GameStatus.Stop)
            {
                stopUpdate(dt);
            }
            else if (_status == GameStatus.Over)
            {
                overUpdate(dt);
            }
        }

        private void lateUpdate(float dt)
        {
            // Runs after update in the same GameUpdate, so UI marked dirty during update is
            // handled this frame.
            mainData.lateUpdate(dt);

            lateUpdateUI(dt);
        }

        private void startUpdate(float dt)
        {
            status = GameStatus.Progress;
        }

        private void progressUpdate(float dt)
        {
            updateBattle(dt);
        }

        private void stopUpdate(float dt)
        {
        }

        private void overUpdate(float dt)
        {
        }

        #endregion
        

        #region UI

        /// <summary>
        /// UI refresh entries keyed by EduUI id; each holds a dirty flag and the actions to run
        /// when it is set.
        /// </summary>
        private Dictionary<int, EducationUITriggerObject> _uiObjs;

        private void startUI()
        {
            Global.Instance.UpdateLoadingNodeView();
            _uiObjs = new Dictionary<int, EducationUITriggerObject>();

            addUIObject(EduUI.User, lateUpdateUserUI);
            addUIObject(EduUI.Gold, lateUpdateGoldUI);
            addUIObject(EduUI.Gem, lateUpdateGemUI);
            addUIObject(EduUI.Energy, lateUpdateEnergyUI);

            // Every entry starts dirty, so the first late pass refreshes all of them.
            foreach (var item in _uiObjs)
            {
                addUpdateUI(item.Key);
            }

            uiStatus.selectedPage = "Education";
            
            uiNode.stageList.itemRenderer = StageItemRenderer;
            // The list size comes from configs.Count, but StageItemRenderer indexes configList, so
            // configList needs at least that many entries.
            uiNode.stageList.numItems = mainData.stageDataRoot.config.configs.Count;
            uiNode.stageList.onClickItem.Add(StageListClickItem);
        }
        
        private void StageItemRenderer(int index, GObject item)
        {
            if (item is StageNode stageNode)
            {
                // Items that are not StageNode are left as they are.
                stageNode.reloadConfig(mainData.stageDataRoot.config.configList[index]);
            }
        }
        
        private void StageListClickItem(EventContext context)
        {
            // context.data carries the clicked list item; startBattleGame then ignores the click
            // unless the state is Prepare.
            if (context.data is StageNode stageNode)
            {
                startBattleGame(stageNode.stageConfig);
            }
        }
        private void stopUI()
        {
        }

        private void lateUpdateUI(float dt)
        {
            foreach (var item in _uiObjs)
            {
                // Only entries with the flag set run their triggerAction.
                if (item.Value.trigger)
                {
                    item.Value.triggerAction();
                }
            }
        }

        private void addUIObject(int key, System.Action action)
        {
            EducationUITriggerObject ui = null;
            // A repeated key reuses the existing entry and appends the action to its delegate, so
            // both actions run on one refresh.
            if (!_uiObjs.TryGetValue(key, out ui))
            {
                ui = new EducationUITriggerObject();
                ui.key = key;
                _uiObjs[key] = ui;
            }

            ui.action += action;
        }

        private void addUpdateUI(int key)
        {
            // Only ids with an entry are marked; the flag is acted on in the next lateUpdateUI.
            EducationUITriggerObject ui = _uiObjs.objectValue(key);
            if (ui != null)
            {
                ui.trigger = true;
            }
        }

        // 刷新 UI
        // Add UI refresh trigger
        public void updateUserUI()
        {
            addUpdateUI(EduUI.User);
        }

        public void updateGoldUI()
        {
            addUpdateUI(EduUI.Gold);
        }

        public void updateGemUI()
        {
            addUpdateUI(EduUI.Gem);
        }

        public void updateEnergyUI()
        {
            addUpdateUI(EduUI.Energy);
        }

        private void lateUpdateUserUI()
        {
        }

        private void lateUpdateGoldUI()
        {
        }

        private void lateUpdateGemUI()
        {
        }

        private void lateUpdateEnergyUI()
        {
        }

        #endregion

        #region Unit

        /// <summary>
        /// Created in startUnit after the battle scene, and used by the battle update handlers and
        /// by pause and resume.
        /// </summary>
        public UnitManager unitMgr { get; private set; }

        private void startUnit()
        {
            unitMgr = new UnitManager() { mainNode = this };
            unitMgr.preload();
        }

        private void stopUnit()
        {
            unitMgr.stop();
        }

        #endregion

        public static EducationNode CreateInstance()
        {
            // The cast succeeds only when the package component is bound to the EducationNode
            // class.
            return (EducationNode)UIPackage.CreateObject("EducationUI", "EducationNode");
        }
    }

    /// <summary>
    /// Integer battle states; End never stays stored in EducationNode.battleState because its
    /// setter turns it into Prepare.
    /// </summary>
    public class BattleStatus
    {
        public const int None = 0;
        public const int Prepare = 1;
        public const int Battle = 2;
        public const int End = 3;
    }


    class GObjectStack
    {
        public const int HumanNodeId = 0;
        public const int UnitTextNodeId = 1;
        public const int BattlePhotoNodeId = 2;
        public const int BattleShowRewardNodeId = 3;
        /// <summary>
        /// Max must equal the number of ids above; it sizes the pool array, and each id also needs
        /// an entry in Urls.
        /// </summary>
        public const int Max = 4;
        public static Dictionary<int, string> Urls = new Dictionary<int, string>()
        {
            {HumanNodeId, "ui://i5c3g3lse9s2tadjib"},
            {UnitTextNodeId, "ui://i5c3g3lsw2ydtadjhd"},
            {BattlePhotoNodeId, "ui://i5c3g3lsdszotadjie"},
            {BattleShowRewardNodeId, "ui://i5c3g3lsw4e7tadjiz"},
        };
    }
}
