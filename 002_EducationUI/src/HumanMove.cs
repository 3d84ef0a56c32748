/*
 * Chase state: entering starts the human's movement and subscribes to the battle camera's photo
 * action. Each photo checks whether the human lies inside the camera frame on screen. A hit may
 * add a random photo result and ends the state toward HumanPhoto. Exiting stops the movement and
 * unsubscribes.
 */
using EducationUI;
using UnityEngine;

/// <summary>
/// 人物状态机之——移动状态
/// </summary>
public class HumanMove : HumanState
{
    public override string sourceStateType { get { return Chase; } }
    public override string stateType { get { return State.HumanMove; } }
    public override string _nextStateType { get { return State.HumanPhoto; } }
    public override void Init(StateMachine machine)
    {
        base.Init(machine);

        validNextStates.Add(State.HumanPhoto);

        // This also lets other code enter the photo state types listed in the human's config.
        foreach (var item in human.humanConfig.photoStateTypes)
        {
            validNextStates.Add(item);
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        human.battleObject.cameraObject.onTakePhotoAction += OnTakePhotoAction;

        human.moveObject.start();
    }

    private void OnTakePhotoAction()
    {
        BattleCameraNode cameraNode = human.battleObject.cameraObject.cameraNode;
        Camera battleCamera = human.mainNode.battleCamera;

        //获取FGUI融合的摄像机(同样类型的摄像机
        Camera cameraUI = GameObjectCreate.getComponent<Camera>(GameObject.Find("Stage Camera"));
        
        //相机节点中心换算为世界坐标，再转换为屏幕坐标
        Vector3 stageCameraPosition = FairyGUI.FairyGUIConvert.convertToWorldSpace(cameraNode, new Vector3(cameraNode.width / 2, cameraNode.height / 2, 0));
        stageCameraPosition = cameraUI.WorldToScreenPoint(stageCameraPosition);
        // Both points are in screen pixels, so pos is the human's offset from the centre of the
        // camera frame.
        Vector3 pos = battleCamera.WorldToScreenPoint(human.node.convertToWorldSpace(Vector2.zero)) - stageCameraPosition;
        
        // The box test is widened by the human's size: with a frame 200 wide and a human 50 wide,
        // |pos.x| must be under 150.
        if (Mathf.Abs(pos.x) < cameraNode.width / 2 + human.node.size.x && Mathf.Abs(pos.y) < cameraNode.height / 2 + human.node.size.y)
        {
            if (human.humanConfig.photoResult.Count > 0)
            {
                human.battleObject.cameraObject.addPhotoResult(human.humanConfig.photoResult.getRandomOne());
            }

            stateOver();
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Unsubscribing here stops later photos from ending this state after it has been left.
        human.moveObject.stop();
        human.battleObject.cameraObject.onTakePhotoAction -= OnTakePhotoAction;

        base.WillExit(nextState, disposed);
    }
}
