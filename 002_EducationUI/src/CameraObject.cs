/*
 * Runs a photo camera frame over the battle view as a small state machine. start hooks click and
 * swipe events from battleNode, puts a frame node on the effect layer, and enters Prepare, which
 * switches straight to Stay. In Stay, swipes pan the battle camera and a click records the frame
 * and plays the photo animation (Show). Further clicks move to Result, which spawns reward nodes
 * over time, and then to Stop, which the status setter turns back into Stay. stop unhooks the
 * events, removes the node, clears the status tables and stops every recorded photo.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EducationUI;
using FairyGUI;
using UnityEngine;

public class CameraObjectStatus
{
    public const int None = 0;
    public const int Prepare = 1;
    public const int Stay = 2;
    public const int Show = 3;
    public const int Result = 4;
    public const int Stop = 5;
}

public class CameraObject
{
    public BattleObject battleObject;
    

    #region status
    private StatusObject _statusObject;

    public int status
    {
        get
        {
            return _statusObject.status;
        }
        set
        {
            _statusObject.status = value;
            // Stop is never kept: right after the status object takes Stop, the setter assigns
            // Stay, so Stop only passes through and swiping is allowed again.
            if (status == CameraObjectStatus.Stop)
            {
                status = CameraObjectStatus.Stay;
            }
        }
    }

    public Dictionary<int, Action> statusActions
    {
        get
        {
            return _statusObject.statusActions;
        }
    }

    public Dictionary<int, Action<float>>
        updateActions
    {
        get
        {
            return _statusObject.updateActions;
        }
    }

    public Dictionary<int, Action> leaveActions
    {
        get
        {
            return _statusObject.leaveActions;
        }
    }

    private bool canSwipe
    {
        get
        {
            // All three swipe handlers return early unless the status is Stay, so the frame can
            // only be dragged when no photo is showing.
            return status == CameraObjectStatus.Stay;
        }
    }

    #endregion

    #region Node

    private UnityEngine.Vector2 _cameraSize;
    public float swipeSpeed;
    public UnitManager unitManager
    {
        get
        {
            return battleObject.battleNode.unitMgr;
        }
    }

    public EducationData educationData
    {
        get
        {
            return battleObject.battleNode.mainData;
        }
    }

    public EducationUI.EducationNode educationNode
    {
        get
        {
            return battleObject.battleNode.mainNode;
        }
    }

    public EducationUI.BattleNode battleNode
    {
        get
        {
            return battleObject.battleNode;
        }
    }

    private BattleCameraNode _cameraNode;
    private UnityEngine.Vector2 _cameraPos;
    bool isSwiping;

    public System.Action onSwipeBeginAction;
    public System.Action onSwipeEndAction;
    public System.Action onTakePhotoAction;
    public System.Action onShowEndAction;
    public System.Action<float,UnityEngine.Vector2> onMoveCameraAction;

    public BattleCameraNode cameraNode
    {
        get
        {
            return _cameraNode;
        }
    }

    public UnityEngine.Vector2 cameraSize
    {
        get
        {
            return _cameraSize;
        }
        set
        {
            _cameraSize = value;
            // The setter writes straight to the frame node, so it must only be used while
            // _cameraNode exists, between start and stop.
            _cameraNode.size = _cameraSize;
        }
    }

    public UnityEngine.Vector2 cameraPos
    {
        get
        {
            return _cameraPos;
        }
        private set
        {
            _cameraPos = value;
            _cameraNode.position = _cameraPos;
        }
    }

    #endregion

    /// <summary>
    /// Delay between reward spawns: 0.05 * 4 = 0.2 seconds.
    /// </summary>
    float _rewardCreatDelay
    {
        get
        {
            return 0.05f * 4;
        }
    }

    float _rewardCreatCurrentDelay;
    int rewardCount;

    List<string> photoResult;

    Vector2 swipeBeginPos;
    Vector2 swipeLastPos;

    #region life
    public void start()
    {
        photoResult = new List<string>();

        #region Node
        battleNode.onClickAction += clickAction;
        battleNode.swipeBeginAction += swipeBegin;
        battleNode.swipeMoveAction += swipeMove;
        battleNode.swipeEndAction += swipeEnd;
        
        _cameraNode = EducationUI.BattleCameraNode.CreateInstance();
        // With the pivot at the centre, position means the frame's centre and the scale tweens
        // shrink the frame around its middle.
        _cameraNode.SetPivot(0.5f, 0.5f, true);

        battleNode.effectLayer.AddChild(_cameraNode);
        // The frame starts centred on the effect layer. Its size is 627x472 times 1.3, which is
        // 815.1x613.6. Both setters need _cameraNode, so they come after it is created.
        cameraPos = battleNode.effectLayer.size / 2;
        cameraSize = new Vector2(627, 472) * 1.3f;
        swipeSpeed = 15;
        isSwiping = false;
        #endregion
        // The record list must exist before any click, because a click in Stay records into it.
        startPhoto();


        startStatus();
        // Handlers are registered in startStatus before Prepare is set; runPrepare then moves the
        // camera on to Stay.
        status = CameraObjectStatus.Prepare;
    }

    public void update(float dt)
    {
        _statusObject.update(dt);
        moveCamera(dt);
    }

    public void stop()
    {
        stopPhoto();

        _cameraNode.removeFromParent(true);
        _cameraNode = null;

        battleNode.onClickAction -= clickAction;
        battleNode.swipeBeginAction -= swipeBegin;
        battleNode.swipeMoveAction -= swipeMove;
        battleNode.swipeEndAction -= swipeEnd;

        stopStatus();

        clearRecordData();


    }

    private void moveCamera(float dt)
    {
        if (!isSwiping)
        {
            return;
        }

        // The drag vector runs from the swipe's start point to its latest point and works like a
        // joystick: its length is capped at 300 pixels and scaled to 0..1. Below 0.2 (60 pixels)
        // the camera does not move. For example, a drag of (150,0) gives a scale of 0.5 and a step
        // of 15*0.5 = 7.5 pixels along x. The step is taken once per update call and does not use
        // dt.
        Vector2 swipeMove = swipeLastPos - swipeBeginPos;
        float speedScale = Mathf.Min(swipeMove.magnitude, 300) / 300;
        if (speedScale > 0.2f)
        {
            Vector2 speed = swipeMove.normalized * swipeSpeed * speedScale;
            // y is negated before the pixel step is turned into world units.
            Vector2 move = new Vector2(speed.x, -speed.y) * SingletonData<BattleUtils>.Instance.unitsPerPixel;
            educationNode.battleCamera.transform.Translate(move);
        }

        // The callback gets the raw drag vector even when it is under the threshold.
        onMoveCameraAction?.Invoke(dt,swipeMove);
    }

    private void swipeBegin(SwipeGesture swipeGesture)
    {
        if (!canSwipe)
        {
            return;
        }
        onSwipeBeginAction?.Invoke();
        isSwiping = true;
        // The begin point stays fixed for the whole swipe; swipeMove only updates the last point.
        swipeBeginPos = swipeGesture._startPoint;
        swipeLastPos = swipeGesture._lastPoint;
        _cameraNode.stopAllActions();
        // The frame shrinks to 0.85 while dragging, and swipeEnd restores it over 0.2 s. Stopping
        // running actions first keeps the scale tweens from overlapping.
        _cameraNode.DoTweenScale(Vector2.one * 0.85f, 0.2f);
    }

    private void swipeMove(SwipeGesture swipeGesture)
    {
        if (!canSwipe)
        {
            return;
        }
        swipeLastPos = swipeGesture._lastPoint;

        
    }

    private void swipeEnd(SwipeGesture swipeGesture)
    {
        if (!canSwipe)
        {
            return;
        }
        onSwipeEndAction?.Invoke();
        isSwiping = false;
        _cameraNode.stopAllActions();
        _cameraNode.DoTweenScale(Vector2.one, 0.2f);
    }

    /// <summary>
    /// A click in Show is ignored until _photoNode is set, and refreshPhotoNode sets it only in the
    /// animation's completion callback. A click in Result ends with Stop, which the setter turns
    /// into Stay.
    /// </summary>
    private void clickAction(EventContext context)
    {
        if (status == CameraObjectStatus.Stay)
        {
            onTakePhotoAction?.Invoke();
            status = CameraObjectStatus.Show;
        }
        else if (status == CameraObjectStatus.Show && _photoNode != null)
        {
            // Result waits for the photo that the camera animation brings.
            status = CameraObjectStatus.Result;
        }
        else if (status == CameraObjectStatus.Result)
        {
            onShowEndAction?.Invoke();
            status = CameraObjectStatus.Stop;
        }
    }
    #endregion

    #region Photo
    private GLoader canvas
    {
        get
        {
            // Reads from _photoNode, which is only set from the end of the photo animation until
            // stopPhotoNodeShow's delayed callback.
            return _photoNode.photoLoader;
        }
    }

    private void startPhoto()
    {
        _photoRecordDatas = new List<PhotoRecordData>();
    }

    private void stopPhoto()
    {
        _photoNode = null;
    }

    public void addRecordData(PhotoRecordData recordData)
    {
        // List.Contains keeps the same record from being added twice.
        if (_photoRecordDatas.Contains(recordData))
        {
            return;
        }
        _photoRecordDatas.Add(recordData);
    }

    /// <summary>
    /// Captures the frame's current size and position. The record is started here and stopped
    /// either in stopPhotoNodeShow or by clearRecordData.
    /// </summary>
    private PhotoRecordData recordPhotoInfo()
    {
        PhotoRecordData recordData = new PhotoRecordData(educationData.mainNode);
        recordData.start();
        recordData.mapIndex = PhotoRecordDataMapIndex.Battle;
        recordData.cameraSize = cameraSize;
        recordData.cameraPos = cameraPos;
        addRecordData(recordData);
        return recordData;
    }

    public void clearRecordData()
    {
        foreach (PhotoRecordData recordData in _photoRecordDatas)
        {
            recordData.stop();
        }
        _photoRecordDatas.Clear();
    }


    EducationUI.BattlePhotoNode _photoNode;

    private void refreshPhotoNode(PhotoRecordData recordData)
    {
        // Once the frame's photo animation ends, the frame is hidden and the photo node is built
        // from the record. The photo grows from zero to the width of the photoNodePos slot over
        // 4/15 s while the result panel fades in. For example, a 300-wide slot and a 600-wide
        // photo give a scale of 0.5.
        _cameraNode.photoAni.Play(()=>{
            _cameraNode.visible = false;
            _photoNode = recordData.creatPhotoByCamera();
            battleNode.photoResultNode.AddChild(_photoNode);
            _photoNode.xy = battleNode.photoResultNode.photoNodePos.xy;
            _photoNode.scale = Vector2.zero;
            float scale = battleNode.photoResultNode.photoNodePos.size.x / _photoNode.size.x;
            _photoNode.DoTweenScale(Vector2.one * scale, 4.0f / 15.0f);
            battleNode.photoResultNode.DoTweenFade(1, 4.0f / 15.0f);
            battleNode.photoResultNode.showPhotoAni.Play();
        });
    }

    /// <summary>
    /// Reverses refreshPhotoNode: it fades the result panel out and shrinks the photo. After 4/15 s
    /// it shows the frame again, stops the record and pushes the photo node back to educationNode,
    /// then clears _photoNode.
    /// </summary>
    private void stopPhotoNodeShow()
    {

        battleNode.photoResultNode.stopAllActions();
        battleNode.photoResultNode.DoTweenFade(0, 4.0f / 15.0f);
        _photoNode.stopAllActions();
        _photoNode.DoTweenScale(Vector2.zero, 0.5f);
        _photoNode.runDelayAction(4.0f / 15.0f, () =>
        {
            _cameraNode.visible = true;
            _photoNode.photoRecordData.stop();
            educationNode.pushBattlePhotoNode(_photoNode);
            _photoNode = null;
        });
    }

    private List<PhotoRecordData> _photoRecordDatas;
    #endregion


    #region status
    private void startStatus()
    {
        _statusObject = new StatusObject();
        // Stay has only an enter action, and Result is the only status with a per-frame update.
        statusActions[CameraObjectStatus.Prepare] = runPrepare;
        statusActions[CameraObjectStatus.Stay] = runStay;
        statusActions[CameraObjectStatus.Show] = runShow;
        statusActions[CameraObjectStatus.Result] = runResult;
        statusActions[CameraObjectStatus.Stop] = runStop;
        updateActions[CameraObjectStatus.Result] = updateResult;
        leaveActions[CameraObjectStatus.Prepare] = leavePrepare;
        leaveActions[CameraObjectStatus.Show] = leaveShow;
        leaveActions[CameraObjectStatus.Result] = leaveResult;
        leaveActions[CameraObjectStatus.Stop] = leaveStop;
    }

    private void stopStatus()
    {
        statusActions.Clear();
        updateActions.Clear();
        leaveActions.Clear();
        _statusObject = null;
    }

    private void runPrepare()
    {
        status = CameraObjectStatus.Stay;
    }

    private void runStay()
    {
    }

    private void leavePrepare()
    {

    }

    private void runShow()
    {
        // Records the current frame first, because refreshPhotoNode builds the photo from that
        // record.
        var recordData = recordPhotoInfo();
        refreshPhotoNode(recordData);
        showPhotoResult();
        clearPhotoResult();
    }

    private void runResult()
    {
        _rewardCreatCurrentDelay = 0;
        // The reward count is 5 plus IntConvert.toCCRandomIndex(5). The spawn timer restarts at
        // zero each time Result is entered.
        rewardCount = 5 + IntConvert.toCCRandomIndex(5);
        battleNode.photoResultNode.successAni.Play();
    }

    private void updateResult(float dt)
    {
        // Once every reward is spawned this returns at once, but it stays registered while the
        // status is Result.
        if(rewardCount <= 0)
        {
            return;
        }

        // One reward node per 0.2 s until rewardCount reaches zero; each goes back to the pool when
        // its animation ends. The timer resets to 0, so any overshoot past 0.2 s is dropped.
        _rewardCreatCurrentDelay += dt;
        if(_rewardCreatCurrentDelay > _rewardCreatDelay)
        {
            rewardCount -- ;
            _rewardCreatCurrentDelay = 0;
            BattleShowRewardNode rewardNode = educationNode.popBattleShowRewardNode();
            battleNode.photoResultNode.AddChild(rewardNode);
            rewardNode.xy = battleNode.photoResultNode.rewardNodePos.xy;
            rewardNode.showAni.Play(() => educationNode.pushBattleShowRewardNode(rewardNode));
        }
    }

    private void leaveShow()
    {

    }

    private void leaveResult()
    {
        // Leaving Result, which a click does on the way to Stop, hides the photo and hands it
        // back.
        stopPhotoNodeShow();
    }

    private void runStop()
    {

    }

    private void leaveStop()
    {

    }
    #endregion

    #region Result

    public void addPhotoResult(string result)
    {
        photoResult.Add(result);        
    }

    public void showPhotoResult()
    {
    }

    public void clearPhotoResult()
    {
        photoResult.Clear(); 
    }

    #endregion

}
