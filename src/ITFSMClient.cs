/*
 * What the state machine (TFSM) needs of an object it runs: the state it is in and the one before.
 */
using UnityEngine;

public interface ITFSMClient
{
    TFSMState CurrentState { get; set; }
    TFSMState PreviousState { get; set; }
}
