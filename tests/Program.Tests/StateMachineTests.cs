/*
 * Checks the state machine with a client that records which state hooks run and names the state
 * Walk returns next. A state changes only when Execute gets a registered type back; null keeps the
 * current state.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class StateMachineTests : HostTest
{
	class Client : ITFSMClient
	{
		public TFSMState CurrentState { get; set; }
		public TFSMState PreviousState { get; set; }
		/// <summary>
		/// Walk and Run append to calls, so the order of the prepare and done hooks can be checked.
		/// </summary>
		public readonly List<string> calls = new List<string>();
		/// <summary>
		/// What Walk's logic returns; it stays null until the test sets it.
		/// </summary>
		public Type next;
	}

	class Walk : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj) { ((Client)obj).calls.Add("prepare walk"); }
		public override Type ExecuteStateLogic(ITFSMClient obj) { return ((Client)obj).next; }
		public override void ExecutionDone(ITFSMClient obj) { ((Client)obj).calls.Add("done walk"); }
	}

	class Run : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj) { ((Client)obj).calls.Add("prepare run"); }
		public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
	}

	class Fly : TFSMState
	{
		public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
	}

	[Fact]
	public void ExecuteMovesToTheReturnedStateAndNullStays()
	{
		Client c = new Client();
		TFSM.Instance.RegisterState<Walk>(typeof(Client));
		TFSM.Instance.RegisterState<Run>(typeof(Client));
		TFSM.Instance.SetState(c, typeof(Walk));
		Assert.IsType<Walk>(c.CurrentState);

		TFSM.Instance.Execute(c);
		Assert.IsType<Walk>(c.CurrentState);

		c.next = typeof(Run);
		TFSM.Instance.Execute(c);
		Assert.IsType<Run>(c.CurrentState);
		Assert.IsType<Walk>(c.PreviousState);
		// Leaving Walk runs Walk's done hook and then Run's prepare hook. The earlier Execute that
		// returned null ran no done hook.
		Assert.Equal(new[] { "prepare walk", "done walk", "prepare run" }, c.calls);

		TFSM.Instance.Execute(c);
		Assert.IsType<Run>(c.CurrentState);
	}

	[Fact]
	public void AnUnregisteredStateIsIgnored()
	{
		Client c = new Client();
		TFSM.Instance.RegisterState<Walk>(typeof(Client));
		TFSM.Instance.SetState(c, typeof(Walk));
		// Fly is never registered, so SetState leaves Walk in place.
		TFSM.Instance.SetState(c, typeof(Fly));
		Assert.IsType<Walk>(c.CurrentState);
		Assert.Null(TFSM.Instance.GetState(c, typeof(Fly)));
	}
}
