/*
 * Runs the logic of an actor's states and actions. ActorView builds the Actions and States lists
 * in Awake; this component then advances the state and action timers, each scaled by the entity's
 * TimerModifier. When an action's timer reaches its duration, the component clears the action,
 * tells the IActorView view through EndAction and chains to NextAction. It also makes the entity
 * follow a parent's position and keeps a lazily created table of named float variables.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorComponent : BaseEntityComponent {
    public Entity ParentActor;
    public List<ActorAction> Actions = new List<ActorAction>();
    public List<ActorState> States = new List<ActorState>();
    public ActorState CurrentState;
    public int CurrentStateID { get { return this.CurrentState.ID; } }
    public float StateTimer;
    public ActorAction CurrentAction { get { return m_currentAction; } }

    private ActorAction m_currentAction = null;
    private Dictionary<string, float> m_variables;

    public ActorComponent(Entity entity) : base(entity) {
    }

    public override void Update(float elapsedTime) {
        base.Update(elapsedTime);
        // StateTimer only grows here; ActorView reads it to pick looping state frames, and
        // SetFrame overwrites it.
        this.StateTimer += elapsedTime * m_entity.TimerModifier;

        if (m_currentAction != null) {
            m_currentAction.CurentTimer += elapsedTime * m_entity.TimerModifier;
            // Once the timer reaches Duration the action ends, so a Duration of 0 ends on the
            // first update. The action is cleared before EndAction and before chaining, so a
            // PlayAction on NextAction installs a fresh current action instead of being wiped
            // afterwards.
            if (m_currentAction.CurentTimer >= m_currentAction.Definition.Duration) {
                var nextAction = m_currentAction.Definition.NextAction;
                m_currentAction.CurentTimer = 0f;
                m_currentAction = null;
                if (m_entity.View != null) {
                    IActorView actor = m_entity.View as IActorView;
                    if (null != actor) {
                        actor.EndAction();
                    }
                }

                if (!string.IsNullOrEmpty(nextAction)) {
                    this.PlayAction(nextAction);
                }

            }
        }

        // This runs after the action handling on every update, so a parented entity takes the
        // parent's position each frame.
        if (ParentActor != null) {
            m_entity.Position = ParentActor.Position;
        }

    }

    public bool HasAction() {
        return !(m_currentAction == null);
    }

    /// <summary>
    /// stateID is used directly as a list index, so it must lie between 0 and States.Count - 1.
    /// This matches ActorView.Awake, which gives each state its list position as ID.
    /// </summary>
    internal void SetState(int stateID) {
        CurrentState = this.States[stateID];
    }

    internal void SetState(string name) {
        var state = GetState(name);
        if (state == null) {
            Debug.LogError("can't find state " + name);
            return;
        }
        SetState(state.ID);
    }

    private ActorState GetState(string name) {
        foreach (ActorState state in States) {
            if (state.Name == name) {
                return state;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first action whose name matches, and 0 when no action matches, so an unknown
    /// name reads as an instant action.
    /// </summary>
    internal float GetActionDuration(string name) {
        foreach (ActorAction action in Actions) {
            if (action.Definition.Name == name) {
                return action.Definition.Duration;
            }
        }
        return 0f;
    }

    /// <summary>
    /// An unknown name leaves any running action untouched. Replaying the current action restarts
    /// its timer from 0.
    /// </summary>
    internal void PlayAction(string actionName) {
        ActorAction action = GetAction(actionName);
        if (action == null) {
            return;
        }
        m_currentAction = action;
        m_currentAction.CurentTimer = 0f;
    }

    private ActorAction GetAction(int index) {
        if (index < 0 || index >= Actions.Count) {
            return null;
        }
        return Actions[index];
    }

    private ActorAction GetAction(string actionName) {
        foreach (ActorAction action in Actions) {
            if (action.Definition.Name == actionName) {
                return action;
            }
        }
        return null;
    }

    internal void SetParent(Entity parent) {
        ParentActor = parent;
    }

    public void SetVariable(string name, float value) {
        if (null == m_variables) {
            m_variables = new Dictionary<string, float>();
        }
        m_variables[name] = value;
    }

    /// <summary>
    /// Returns 0 both before any variable has been set and for names never set, so callers can't
    /// tell a stored 0 from a missing variable.
    /// </summary>
    public float GetVariable(string name) {
        if (null == m_variables) {
            return 0f;
        }
        float val = 0f;
        if (!m_variables.TryGetValue(name, out val)) {
            return 0f;
        }
        return val;
    }

    /// <summary>
    /// The cast truncates toward zero, so 2.9 gives 2 and -1.5 gives -1.
    /// </summary>
    public int GetVariableInt(string name) {
        if (null == m_variables) {
            return 0;
        }
        float val = 0f;
        if (!m_variables.TryGetValue(name, out val)) {
            return 0;
        }
        return (int)val;
    }
}
