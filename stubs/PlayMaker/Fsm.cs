// Replacement for PlayMaker (HutongGames.PlayMaker: Fsm, FsmState, FsmStateAction, FsmTransition, Fsm variables, action attributes; global PlayMakerFSM):
// a state machine built by code (AddState, AddTransition) that runs its states' actions: OnEnter on entering, OnUpdate each frame until Finish,
// then the FINISHED transition; Event(name) follows the active state's transition of that name.
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(string category) { } }

    public class FsmTransition
    {
        public string EventName;
        public FsmState ToState;
    }

    public class FsmState
    {
        public string Name;
        public Fsm Fsm;
        public FsmStateAction[] Actions = new FsmStateAction[0];
        public FsmTransition[] Transitions = new FsmTransition[0];
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public GameObject Owner => Fsm.Owner;
        public bool Finished { get; private set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }
        public void Finish() => Finished = true;
        internal void Enter() { Finished = false; OnEnter(); }
    }

    public class Fsm
    {
        readonly List<FsmState> _states = new List<FsmState>();
        int _switches;

        public Fsm(GameObject owner) { Owner = owner; }

        public GameObject Owner { get; }
        public string Name;
        public FsmState[] States => _states.ToArray();
        public FsmState StartState;
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName => ActiveState?.Name;

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            var state = new FsmState { Name = name, Fsm = this, Actions = actions };
            foreach (var action in actions) { action.Fsm = this; action.State = state; }
            _states.Add(state);
            if (StartState == null) StartState = state;
            return state;
        }

        public void AddTransition(FsmState from, string eventName, FsmState to) =>
            from.Transitions = from.Transitions.Append(new FsmTransition { EventName = eventName, ToState = to }).ToArray();

        public void Start() { if (StartState != null) SwitchState(StartState); }

        public void Stop()
        {
            var state = ActiveState;
            ActiveState = null;
            _switches++;
            if (state != null) foreach (var action in state.Actions) action.OnExit();
        }

        public void SwitchState(FsmState toState)
        {
            Stop();
            ActiveState = toState;
            int switches = _switches;
            foreach (var action in toState.Actions)
            {
                action.Enter();
                if (switches != _switches) return;
            }
            CheckFinished();
        }

        public void Event(string eventName)
        {
            var transition = ActiveState?.Transitions.FirstOrDefault(t => t.EventName == eventName);
            if (transition != null) SwitchState(transition.ToState);
        }

        public void Update()
        {
            if (ActiveState == null) return;
            int switches = _switches;
            foreach (var action in ActiveState.Actions)
            {
                if (action.Finished) continue;
                action.OnUpdate();
                if (switches != _switches) return;
            }
            CheckFinished();
        }

        void CheckFinished()
        {
            if (ActiveState != null && ActiveState.Actions.All(a => a.Finished)) Event("FINISHED");
        }
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    Fsm _fsm;
    public Fsm Fsm => _fsm ??= new Fsm(gameObject);
    public string ActiveStateName => Fsm.ActiveStateName;
    public void SendEvent(string eventName) => Fsm.Event(eventName);
    void Update() => Fsm.Update();
}
