/// <summary>
/// 人物状态机之——动画死亡状态
/// </summary>
public class HumanDeath : HumanState
{
    public override string sourceStateType { get { return Death; } }
    public override string stateType { get { return State.HumanDeath; } }
    public override string _nextStateType { get { return string.Empty; } }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        // This class never calls stateOver, so the state stays put; on entry the human is cleaned
        // up through deleteDirty.
        human.deleteDirty();
    }
}
