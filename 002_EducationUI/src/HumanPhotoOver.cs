/// <summary>
/// 人物状态机之——拍摄结束状态
/// </summary>
public class HumanPhotoOver : HumanState
{
    public override string sourceStateType { get { return Counter; } }
    public override string stateType { get { return State.HumanPhotoOver; } }
    public override string _nextStateType { get { return State.HumanDeath; } }

    public override void Init(StateMachine machine)
    {
        base.Init(machine);

        // HumanDeath is the default next type; HumanMove and the config's photo-over types stay
        // allowed for other code to enter.
        validNextStates.Add(State.HumanDeath);
        validNextStates.Add(State.HumanMove);

        foreach (var item in human.humanConfig.photoOverStateTypes)
        {
            validNextStates.Add(item);
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        // Ends at once: an active unit goes to HumanDeath and an inactive one goes to
        // deathStateType.
        stateOver();
    }
}
