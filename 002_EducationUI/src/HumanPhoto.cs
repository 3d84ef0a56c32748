/*
 * Photo state: entering plays the human's photo animation and waits for the battle camera's
 * show-end event. That event ends the state toward HumanPhotoOver. Exiting removes the handler.
 */
using UnityEngine;

/// <summary>
/// 人物状态机之——拍摄状态
/// </summary>
public class HumanPhoto : HumanState
{
    public override string sourceStateType { get { return Counter; } }
    public override string stateType { get { return State.HumanPhoto; } }
    public override string _nextStateType { get { return State.HumanPhotoOver; } }

    public override void Init(StateMachine machine)
    {
        base.Init(machine);

        // A return to HumanMove is allowed, as are the photo-over types from the config.
        validNextStates.Add(State.HumanMove);

        foreach (var item in human.humanConfig.photoOverStateTypes)
        {
            validNextStates.Add(item);
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        mainNode.battleNode.battleObject.cameraObject.onShowEndAction += OnShowEnd;

        human.playPhotoAnime();
    }

    private void OnShowEnd()
    {
        stateOver();
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Removing the handler stops a later show-end from ending this state again.
        mainNode.battleNode.battleObject.cameraObject.onShowEndAction -= OnShowEnd;

        base.WillExit(nextState, disposed);
    }
}
