/// <summary>
/// 人物状态机之——准备状态
/// </summary>
public class HumanPrepare : HumanState
{
    public override string sourceStateType { get { return Prepare; } }
    public override string stateType { get { return State.HumanPrepare; } }
    public override string _nextStateType { get { return State.HumanMove; } }

    public override void Init(StateMachine machine)
    {
        base.Init(machine);

        //将HumanMove添加到有效的下一个状态列表
        validNextStates.Add(State.HumanMove);
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        // Has no work of its own: ending on entry sends an active unit straight to HumanMove and
        // an inactive one to deathStateType.
        stateOver();
    }
}
