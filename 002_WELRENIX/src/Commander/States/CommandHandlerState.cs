using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.Save;
using WELRENIX.GUI;

namespace WELRENIX.Commander.States
{
	internal abstract class CommandHandlerState
	{
		/// <summary>
		/// SuperState is the state whose ChangeState replaces this one; SubState is the active
		/// child, or null.
		/// </summary>
		protected CommandHandlerState SuperState = null;   
		protected CommandHandlerState SubState = null;

		public CommandHandlerState() { }
		public CommandHandlerState(CommandHandlerState superState)
		{
			SuperState = superState;
		}

		/// <summary>
		/// Algorithm to perform state transitions.
		/// </summary>
		/// <param name="newState">Reference to the new state instance.</param>
		public void ChangeState(CommandHandlerState newState)
		{
			// Allow the active data state to finish up in its own way
			if (SubState != null) SubState.Exit();
				
			// The new state becomes the current state
			SubState = newState;
				
			// Allow the new state to do any preparation it needs
			if (SubState != null) SubState.Enter();
		}
		
		/// <summary>
		/// Called by the ChangeState method so that the template pattern can be
		/// utilized properly.
		/// </summary>
		protected void Enter()
		{
			// DoEnter runs first, so a SubState assigned inside DoEnter, as AwaitingInput does, is
			// entered too.
			DoEnter ();
			if (SubState != null) SubState.Enter ();
		}
		
		/// <summary>
		/// Called by the ChangeState method so that the template pattern can be
		/// utilized properly.
		/// </summary>
		protected void Exit()
		{
			// Children exit before their parent. ChangeState runs this on the old state before the
			// new state enters, so old handlers are gone before new ones subscribe.
			if (SubState != null) SubState.Exit ();
			DoExit ();
		}
		
		/// <summary>
		/// Called by the Enter method and implemented to use the template method pattern.
		/// </summary>
		protected virtual void DoEnter() 
		{ 
		}
		
		/// <summary>
		/// Called by the Exit method and implemented to use the template method pattern.
		/// </summary>
		protected virtual void DoExit() 
		{ 
		}
	}
}
