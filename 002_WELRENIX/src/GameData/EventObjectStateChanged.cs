/*
 * Event describing an object's change from one named state to another, together with a duration.
 * All four values are plain read-write properties over private fields, filled in by the
 * constructor.
 */
using System;

namespace WELRENIX.GameData
{
	public class EventObjectStateChanged : EventSystem.EventBase
	{
		private string m_objectID;
		private string m_oldState;
		private string m_newState;
		/// <summary>
		/// Passed through unchanged; this type applies no unit or range check to it.
		/// </summary>
		private float m_duration;

		public string ObjectID 
		{ 
			get { return m_objectID; } 
			set { m_objectID = value; } 
		}
		public string OldState 
		{ 
			get { return m_oldState; } 
			set { m_oldState = value; } 
		}
		public string NewState 
		{ 
			get { return m_newState; } 
			set { m_newState = value; }
		}
		public float Duration 
		{ 
			get { return m_duration; } 
			set { m_duration = value; } 
		}

		/// <summary>
		/// Event for when a object such as an item or scene changes it's state.
		/// </summary>
		/// <param name="id">Object ID.</param>
		/// <param name="oldstate">Old state.</param>
		/// <param name="newState">New state.</param>
		/// <param name="duration">Duration.</param>
		public EventObjectStateChanged(string id, string oldstate, string newState, float duration)
			: base()
		{
			ObjectID = id;
			OldState = oldstate;
			NewState = newState;
			Duration = duration;
		}
	}
}
