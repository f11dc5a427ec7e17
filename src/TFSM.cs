/*
 * Singleton state machine that keeps one set of state objects for each client type, keyed by the
 * type's name, and drives any ITFSMClient through them. RegisterState adds states, SetState
 * selects one, and each Execute runs the current state's logic and switches to the state type it
 * returns. Every client of a type shares the same instances, so state objects receive the client
 * as an argument instead of holding per-client data.
 */
using UnityEngine;

/// <summary>
/// Finite State Machine
/// </summary>
/// <description>
/// This is a simple implemetation of Finite State Machine
/// Features:
/// - Have multiple FSMs for different classes 
///   (no need to create different classes foe NPC state, AI state, Player State, e.t.c)
/// - Everything is done in a single class
/// - Implemented as Singltone
/// </description>
public class TFSM
{
    private class StatesDictionary : System.Collections.Generic.Dictionary<string, object>
    { }

    private static TFSM instance;
    /// <summary>
    /// The outer key is the client type's name, and each value is a StatesDictionary mapping state
    /// name to state instance.
    /// </summary>
    private StatesDictionary states = new StatesDictionary(); 

    public static TFSM Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TFSM();
            }

            return instance;
        }
    }
    
    public void Execute(ITFSMClient client)
    {
        if (client.CurrentState != null)
        {
            {
                // The indexer throws for a client type that has no registered states, so
                // registration must come before Execute.
                StatesDictionary clientStates = states[client.GetType().ToString()] as StatesDictionary;
                if (clientStates == null)
                    return;
            }
            // Returning the current state's own type runs ExecutionDone and PrepareToExecute on it
            // again. Returning null or an unregistered type leaves the state unchanged.
            TFSMState newState = GetState(client, client.CurrentState.ExecuteStateLogic(client));
            SetState(client, newState);
        }
    }

    //-------------------------
    // State setup and registration
    public void SetState(ITFSMClient client, System.Type stateType)
    {
        if (stateType == null)
            return;

        // Lookup uses the type's name, so this only reaches states registered under their default
        // type name.
        SetState(client, GetState(client, stateType));
    }

    //-------------------------
    // Private set state void
    private void SetState(ITFSMClient client, TFSMState state)
    {
        StatesDictionary clientStates = states[client.GetType().ToString()] as StatesDictionary;
        if (clientStates == null)
            return;

        // ContainsValue rejects a state that belongs to another client type. The old state is
        // closed before the swap and the new one prepared after it.
        if (client != null && state != null && clientStates.ContainsValue(state))
        {
            if(client.CurrentState != null)
                client.CurrentState.ExecutionDone(client);
            
            // PreviousState is set even on a self-transition, where it ends up equal to the new
            // state.
            client.PreviousState = client.CurrentState;
            client.CurrentState = state;
            client.CurrentState.PrepareToExecute(client);
        }
    }

    //-------------------------
    // Register new State
    private StateType RegisterState<StateType> (ITFSMClient client, string stateName) where StateType : TFSMState, new()
    {
        return RegisterState<StateType>(client.GetType(), stateName);
    }

    //-------------------------
    // Register new State
    public StateType RegisterState<StateType>(ITFSMClient client) where StateType : TFSMState, new()
    {
        return RegisterState<StateType>(client.GetType(), typeof(StateType).ToString());
    }

    //-------------------------
    // Register new State
    public StateType RegisterState<StateType>(System.Type clientType) where StateType : TFSMState, new()
    {
        return RegisterState<StateType>(clientType, typeof(StateType).ToString());
    }

    //-------------------------
    // Register new State
    public StateType RegisterState<StateType>(System.Type clientType, string stateName) where StateType : TFSMState, new()
    {
        if (!states.ContainsKey(clientType.ToString()))
        {
            states.Add(clientType.ToString(), new StatesDictionary());
        }

        StatesDictionary clientStates = states[clientType.ToString()] as StatesDictionary;
        // Registering the same type again under a name returns null and keeps the existing
        // instance, while a different type replaces it.
        if (clientStates.ContainsKey(stateName))
        {
            if (clientStates[stateName].GetType().Equals(typeof(StateType)))
                return null;
            clientStates.Remove(stateName);
        }

        StateType state = new StateType();
        state.StateName = stateName;
        clientStates.Add(stateName, state);

        return state;
    }

    //-------------------------
    // Returns state with name & client
    public TFSMState GetState(ITFSMClient client, System.Type stateType)
    {
        if (client != null && stateType != null)
            return GetState(client, stateType.ToString());

        return null;
    }

    //-------------------------
    // Returns state with name & client
    public TFSMState GetState(ITFSMClient client, string stateName)
    {
        // Null or empty names return null rather than throwing.
        if (client == null || stateName == null || stateName == string.Empty)
            return null;

        StatesDictionary clientStatesDictionary = states[client.GetType().ToString()] as StatesDictionary;
        if (clientStatesDictionary == null || stateName == null || !clientStatesDictionary.ContainsKey(stateName))
            return null;

        return clientStatesDictionary[stateName] as TFSMState;
    }

    //-------------------------
    // Returns state with name & client
    public TFSMState GetState(System.Type clientType, System.Type stateType)
    {
        // Looks up by client type without needing a client instance, using the state type's name
        // as the key.
        if (clientType == null || stateType == null)
            return null;

        string stateTypeString = stateType.ToString();
        StatesDictionary clientStatesDictionary = states[clientType.ToString()] as StatesDictionary;
        if (clientStatesDictionary == null || !clientStatesDictionary.ContainsKey(stateTypeString))
            return null;

		return clientStatesDictionary[stateTypeString] as TFSMState;
    }
}
