/*
 * Base for all human states. Init binds the unit as a Human, creates its status object and allows
 * deathStateType as a next state. A subclass finishes by calling stateOver, which sets stateStatus
 * to Stay. The setter then picks the next type (the subclass's _nextStateType while the unit is
 * active, else deathStateType), asks the machine to enter it, and settles on Over.
 * IsValidNextState admits only the types in validNextStates.
 */
using System.Collections.Generic;

/// <summary>
/// 人物状态机之——人物基类状态 (用于把人物所接到的一些数据传至给该类及其子类)
/// </summary>
public class HumanState : State
{
    private StatusObject _statusObject;
    private HumanStateStatus _stateStatus;
    public Human human { get; private set; }
    public override string stateType { get { return State.HumanState; } }
    /// <summary>
    /// 与sourceStateType对应，每个状态类型源的前置状态，大家都得保证是人物类型。简单的说就是状态之间的连接。切状态
    /// </summary>
    public override string sourceStateType { get { return State.HumanState; } }
    public virtual string deathStateType { get { return Death; } }
    /// <summary>
    /// 人物的状态，会和人物所持有的uncontrollableStatus状态特性相同
    /// </summary>
    public int baseStatus
    {
        // Reading before Init throws, because _statusObject is created there; the same holds for
        // the three action dictionaries.
        get { return _statusObject.status; }
        set { _statusObject.status = value; }
    }

    public Dictionary<int, System.Action> statusActions { get { return _statusObject.statusActions; } }
    public Dictionary<int, System.Action<float>> updateActions { get { return _statusObject.updateActions; } }
    public Dictionary<int, System.Action> leaveActions { get { return _statusObject.leaveActions; } }

    public HashSet<string> validNextStates { get; private set; }
    /// <summary>
    /// 状态的当前阶段，设为Stay时进入下一个状态并转为Over
    /// </summary>
    public HumanStateStatus stateStatus
    {
        get
        {
            return _stateStatus;
        }
        set
        {
            // While the status is still Stay, a second stateOver is ignored. Once the state has
            // settled on Over, a new stateOver triggers a transition again.
            if (_stateStatus == value)
            {
                return;
            }

            _stateStatus = value;
            //人物状态设为Stay时再进入下一个

            if (_stateStatus == HumanStateStatus.Stay)
            {
                //如果有下一个状态，则进入状态
                
                string nextType = nextStateType;

                // An empty next type, as in HumanDeath with an active unit, skips the transition.
                if (nextType != string.Empty)
                {                    
                    machine.TryEnter(nextType);

                }
                
                //游戏状态为Over,并且当前状态机里已经将值还原成非激活状态
                removeActiveNextStateString();

                // Setting Over runs this setter again but stops there, since only Stay starts a
                // transition.
                stateStatus = HumanStateStatus.Over;
            }
        }
    }

    /// <summary>
    /// 状态的"下一个"状态（会判断人物的状态进而决定向哪个状态类型跳转。如死亡状态）
    /// </summary>
    public virtual string nextStateType
    {
        get {
            if (unit.active)
            {
				return _nextStateType;
            }

            return deathStateType;
        }
    }
    /// <summary>
    /// 状态机的"下一个"状态
    /// </summary>
    public virtual string _nextStateType
    {
        get { return string.Empty; }
    }

    public override void Init(StateMachine machine)
    {
        base.Init(machine);

        // This is null when the unit is not a Human, and subclasses then throw on their first
        // access to human.
        human = unit as Human;

        _statusObject = new StatusObject();

        validNextStates = new HashSet<string>();

        validNextStates.Add(deathStateType);
    }
    
    public override bool IsValidNextState(State nextState)
    {
        // A null state or an unlisted stateType returns false.
        return nextState != null && validNextStates.Contains(nextState.stateType);
    }

    public override void DidEnter(State previousState)
    {
    }

    public override void WillExit(State nextState, bool disposed)
    {
    }

    protected void statePrepare()
    {
        stateStatus = HumanStateStatus.Prepare;
    }

    protected void stateOver()
    {
        stateStatus = HumanStateStatus.Stay;
    }

    protected virtual void removeActiveNextStateString()
    {
    }
}
