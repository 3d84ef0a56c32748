using System.Collections.Generic;

/// <summary>
/// A unit's states by state type, and the one it is in. A state may ask for the next one from inside
/// DidEnter, so currentState is set before DidEnter runs.
/// </summary>
public class StateMachine
{
    readonly Dictionary<string, State> _states = new Dictionary<string, State>();
    string _awakeStateType;

    public Unit unit { get; set; }

    public State currentState { get; private set; }

    /// <summary>
    /// Builds the states named in stateTypes (class names) for the unit, replacing any from before.
    /// </summary>
    public void Reload(string[] stateTypes, string awakeStateType)
    {
        currentState = null;
        _states.Clear();
        foreach (string type in stateTypes)
        {
            State state = DataUtils.Instance.getObject<State>(type);
            _states[state.stateType] = state;
            state.Init(this);
        }
        _awakeStateType = awakeStateType;
    }

    public void Begin()
    {
        currentState = null;
        TryEnter(_awakeStateType);
    }

    /// <summary>
    /// Moves to stateType if the machine has it and the current state allows it.
    /// </summary>
    public bool TryEnter(string stateType)
    {
        if (stateType == null || !_states.TryGetValue(stateType, out State next))
        {
            return false;
        }
        State previous = currentState;
        if (previous != null && !previous.IsValidNextState(next))
        {
            return false;
        }
        previous?.WillExit(next, false);
        currentState = next;
        next.DidEnter(previous);
        return true;
    }

    public void Update(float dt)
    {
        currentState?.Update(dt);
    }

    /// <summary>
    /// Leaves the current state as the unit is parked; no state is current afterwards.
    /// </summary>
    public void push()
    {
        exit(false);
    }

    public void End(bool disposed)
    {
        exit(disposed);
        _states.Clear();
    }

    void exit(bool disposed)
    {
        State state = currentState;
        currentState = null;
        state?.WillExit(null, disposed);
    }
}
