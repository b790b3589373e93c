/*
 * Event with no data; subscribers identify the signal by its type alone.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.Input
{
	public class ActionQueueDelayedEvent : EventBase 
	{		
		public ActionQueueDelayedEvent()
		{ }
	}
}
