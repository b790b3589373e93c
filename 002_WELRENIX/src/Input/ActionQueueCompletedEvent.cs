/*
 * Event with no data, signalling that the action queue has finished; ActionsInProgress then
 * returns to AwaitingInput.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.Input
{
	public class ActionQueueCompletedEvent : EventBase 
	{		
		public ActionQueueCompletedEvent()
		{ }
	}
}
