/*
 * Event type with no fields beyond EventBase; receiving it is the whole message.
 */
namespace WELRENIX.GameData
{
	public class EventCancelActions : EventSystem.EventBase
	{


		public EventCancelActions()
			: base()
		{}
	}
}
