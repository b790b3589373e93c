/*
 * Event carrying only a trigger name, set by the constructor and readable or writable through
 * TriggerName.
 */
namespace WELRENIX.GameData
{
	public class EventTrigger : EventSystem.EventBase
	{
		private string m_triggerName;

		public string TriggerName 
		{ 
			get { return m_triggerName; } 
			set { m_triggerName = value; } 
		}

		/// <summary>
		/// Event for when a trigger occurs within the game.
		/// </summary>
		/// <param name="name">Name.</param>
		public EventTrigger(string name)
			: base ()
		{
			TriggerName = name;
		}
	}
}
