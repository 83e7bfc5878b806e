/*
 * A small finite state machine. Each FSMState keeps its own map from Transition to target StateID,
 * and FSNSystem holds the registered states, the current state and the ID of the state before it.
 * Every state must be added with AddState, and Start must run once before PerformTransition, which
 * reads currentState. A transition first resolves the target among the registered states, and only
 * then calls DoBeforeLeaving on the old state and DoBeforeEntering on the new one.
 */
using System.Collections.Generic;
using OBTETIA.Util;

/// <summary>
/// 有限状态机的状态: 保存本状态的转换表 (Transition -> StateID)
/// </summary>
public class FSMState
{
    protected StateID stateID;
    protected bool firstSet = true;
    protected internal FSNSystem fsm;

    private Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

    public StateID ID
    {
        get { return stateID; }
    }

    public void AddTransition(Transition trans, StateID id)
    {
        // The indexer overwrites an earlier target for the same transition, where Dictionary.Add
        // would throw.
        map[trans] = id;
    }

    public StateID GetOutputState(Transition trans)
    {
        StateID id;
        if (map.TryGetValue(trans, out id))
        {
            return id;
        }
        return StateID.NullStateID;
    }

    public virtual void DoBeforeEntering() { }

    public virtual void DoUpdate() { }

    public virtual void DoBeforeLeaving() { }

    public virtual void DoDestroy() { }
}

/// <summary>
/// 有限状态机: Start 进入第一个状态, PerformTransition 按当前状态的转换表切换 (先设当前状态, 再调 DoBeforeEntering)
/// </summary>
public class FSNSystem
{
    private List<FSMState> states = new List<FSMState>();
    private FSMState currentState;
    private StateID preState;

    public FSMState CurrentState
    {
        get { return currentState; }
    }

    public StateID PreState
    {
        get { return preState; }
    }

    public void AddState(FSMState s)
    {
        s.fsm = this;
        states.Add(s);
    }

    public void Start(StateID id)
    {
        currentState = GetState(id);
        currentState.DoBeforeEntering();
    }

    public void PerformTransition(Transition trans)
    {
        FSMState next = GetState(currentState.GetOutputState(trans));
        // If the transition is unmapped, or maps to an ID no added state has, nothing changes: the
        // current state keeps running and preState is left alone.
        if (next == null)
        {
            OBTETIA_Debug.LogWarning("FSNSystem: state " + currentState.ID + " has no transition " + trans);
            return;
        }
        // This is set before leaving, so preState names the state just left once the new state is
        // entering.
        preState = currentState.ID;
        currentState.DoBeforeLeaving();
        currentState = next;
        currentState.DoBeforeEntering();
    }

    private FSMState GetState(StateID id)
    {
        foreach (FSMState state in states)
        {
            if (state.ID == id)
            {
                return state;
            }
        }
        return null;
    }
}
