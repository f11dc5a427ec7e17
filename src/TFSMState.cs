/*
 * Base for TFSM states: PrepareToExecute runs on entry, ExecuteStateLogic runs on each Execute to
 * name the next state type, and ExecutionDone runs on exit.
 */
using UnityEngine;

public abstract class TFSMState
{
    private string stateName;

    public string StateName
    {
        get { return stateName; }
        set { stateName = value; }
    }
    public virtual void PrepareToExecute(ITFSMClient obj) { }
    public abstract System.Type ExecuteStateLogic(ITFSMClient obj);
    public virtual void ExecutionDone(ITFSMClient obj) { }
}
