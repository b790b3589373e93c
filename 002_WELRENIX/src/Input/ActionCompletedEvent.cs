/*
 * Carries no data; listeners react only to its type.
 */
using WELRENIX.EventSystem;
using WELRENIX.Main;

namespace WELRENIX.Input
{
	public class ActionCompletedEvent : EventBase
	{
		public ActionCompletedEvent()
		{
		}
	}
}
