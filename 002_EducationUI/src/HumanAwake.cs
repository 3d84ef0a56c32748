/// <summary>
/// 人物状态机之——苏醒状态
/// </summary>
public class HumanAwake : HumanState
{
    /// <summary>
    /// Awake is the source type; stateType is the value that IsValidNextState matches.
    /// </summary>
    public override string sourceStateType { get { return Awake; } }
    public override string stateType { get { return State.HumanAwake; } }
    public override string _nextStateType { get { return State.HumanPrepare; } }

    public override void Init(StateMachine machine)
    {
        base.Init(machine);

        // This joins the deathStateType that HumanState.Init has already added.
        validNextStates.Add(State.HumanPrepare);
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        // Ends at once, so the machine moves on to HumanPrepare, or to deathStateType when the
        // unit is inactive.
        stateOver();
    }
}
