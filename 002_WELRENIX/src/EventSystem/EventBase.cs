using System;

namespace WELRENIX.EventSystem
{
	/// <summary>
	/// Base of every event. The EventManager stamps the post and dispatch times and the order
	/// within the frame; each instance gets its own ID.
	/// </summary>
	public abstract class EventBase : IEvent
	{
		private readonly Guid m_id = Guid.NewGuid();

		/// <summary>
		/// The name of the event's type.
		/// </summary>
		public string Name { get { return GetType().Name; } }

		public float PostTimeStamp { get; set; }
		public float DispatchTimeStamp { get; set; }
		public int FramePostOrder { get; set; }

		public Guid ID { get { return m_id; } }
	}
}
