/// <summary>
/// One state of a unit's state machine. The state-type constants are the class names, so a machine
/// builds its states from a config's list of names; the source-role constants tell what a state is
/// for.
/// </summary>
public class State
{
    public const string Awake = "Awake";
    public const string Prepare = "Prepare";
    public const string Chase = "Chase";
    public const string Counter = "Counter";
    public const string Death = "Death";

    public const string HumanState = "HumanState";
    public const string HumanAwake = "HumanAwake";
    public const string HumanPrepare = "HumanPrepare";
    public const string HumanMove = "HumanMove";
    public const string HumanPhoto = "HumanPhoto";
    public const string HumanPhotoOver = "HumanPhotoOver";
    public const string HumanDeath = "HumanDeath";

    public virtual string stateType { get { return GetType().Name; } }

    public virtual string sourceStateType { get { return stateType; } }

    public StateMachine machine { get; private set; }

    public Unit unit { get; private set; }

    public EducationUI.EducationNode mainNode { get { return unit.mainNode; } }

    public virtual void Init(StateMachine machine)
    {
        this.machine = machine;
        unit = machine.unit;
    }

    public virtual bool IsValidNextState(State nextState)
    {
        return nextState != null;
    }

    public virtual void DidEnter(State previousState)
    {
    }

    public virtual void WillExit(State nextState, bool disposed)
    {
    }

    public virtual void Update(float dt)
    {
    }

    public virtual void hurt(float count)
    {
    }

    public virtual void cure(float count)
    {
    }

    public virtual void click()
    {
    }
}
