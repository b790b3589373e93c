/*
 * Process-wide event bus that keeps handlers per exact event type. It delivers events either at
 * once through PostImmediately or from a queue filled by Post and drained in Update. The singleton
 * hooks Update into Updater on first access to Instance, so queued events flow only after Instance
 * is touched. The queue is kept sorted by dispatch time, then by posting order within the frame.
 * Dispatch works on a copy of the handler list, so handlers may subscribe or unsubscribe while an
 * event is being delivered.
 */
#region ---Usings---
using System;
using System.Collections.Generic;
using UnityEngine;
#endregion
namespace WELRENIX.EventSystem {
	public sealed class EventManager {

		#region Variables
		private static EventManager m_instance = null;
		/// <summary>
		/// Keyed by the event's concrete runtime type, because DispatchEvent looks up GetType(). A
		/// handler subscribed for a base type therefore does not receive derived events.
		/// </summary>
		private Dictionary<Type, List<Delegate>> m_handlers = new Dictionary<Type, List<Delegate>>(); // Dictionary of registered functions by event
		/// <summary>
		/// Pending events, re-sorted by TimeStampComparer after every Post.
		/// </summary>
		private List<IEvent> m_events = new List<IEvent>();
		private float LastPostTime = 0f;
		/// <summary>
		/// Numbers the events posted within one frame: the counter restarts at 0 whenever Time.time
		/// differs from LastPostTime. For example, three Posts in one frame get FramePostOrder 0, 1
		/// and 2.
		/// </summary>
		private int EventsPostedThisFrame = 0;

		private class TimeStampComparer : IComparer<IEvent>
		{
			public int Compare(IEvent x, IEvent y)
			{
				// Ties on dispatch time fall back to post order. List.Sort is not stable, so this
				// keeps same-frame events with equal delay in the order they were posted.
				int compareResult = x.DispatchTimeStamp.CompareTo(y.DispatchTimeStamp);
				if (compareResult == 0)
					compareResult = x.FramePostOrder.CompareTo(y.FramePostOrder);
				return compareResult;
			}
		}

		// event handler prototype
		public delegate void EventDelegate<T>(T theEvent);
		#endregion

		private EventManager()
		{
		}

		#region Publics
		// singleton accessor
		public static EventManager Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new EventManager();
					// Hooks the queue drain into the per-frame updater exactly once, when the
					// instance is created.
					WELRENIX.Main.Updater.Instance.AddDelegate(m_instance.Update);
				}
				return m_instance;
			}
		}
		#endregion

		#region Updates (EventManager)
		private void Update()
		{
			if (m_events != null && m_events.Count > 0)
			{
				// Strict less-than holds back an event stamped with the current time. For example,
				// an event posted at t=5.0 with no delay is not sent while Time.time is 5.0; it
				// goes at the next frame, such as t=5.02.
				while (m_events[0].DispatchTimeStamp < Time.time)
				{
					IEvent currentEvent = m_events[0];
					// Removed before dispatch, so a handler that posts or clears events works on a
					// queue that no longer holds this event.
					m_events.RemoveAt(0);
					DispatchEvent(currentEvent);
					if (m_events.Count == 0) // In case one of the event handlers cleared out all events
						break;
				}
			}
		}

		// register an event
		public void Subscribe<T>(EventDelegate<T> handler) where T : class, IEvent
		{
			if (m_handlers != null)
			{
				try
				{
					Type eventType = typeof(T);
					if (!m_handlers.ContainsKey(eventType))
					{
						m_handlers.Add(eventType, new List<Delegate>());
					}
					// A duplicate registration throws inside the try and is only logged, so each
					// handler is stored once per type.
					if (m_handlers[eventType].Contains(handler))
						throw new Exception("The EventDelegate handler is already registered to that event.");
					m_handlers[eventType].Add(handler);
				}
				catch (Exception exc)
				{
					Debugger.LogFormat(WELRENIX.Debugger.Severity.Error, "Failed to subscribe target {0} for event type {1}. Exception: {2}.", handler.Target, typeof(T), exc.Message);
				}
			}
		}

		// unregister an event
		public void Unsubscribe<T>(EventDelegate<T> handler) where T : class, IEvent
		{
			// With no handlers registered at all, the call does nothing.
			if (m_handlers != null && m_handlers.Count > 0)
			{
				try
				{
					Type eventType = typeof(T);
					if (m_handlers.ContainsKey(eventType))
					{
						// Find the item first
						List<Delegate> eventHandlers = m_handlers[eventType];
						foreach (Delegate haveHandler in eventHandlers)
						{
							if (haveHandler.Equals(handler))
							{
								// Removes the first equal delegate and stops. The break also keeps
								// the foreach from continuing over the list it just changed.
								eventHandlers.Remove(handler);
								break;
							}
						}
						// Empty lists are dropped, so DispatchEvent's ContainsKey check skips the
						// type entirely.
						if (eventHandlers.Count == 0)
							m_handlers.Remove(eventType);
					}
				}
				catch (Exception exc)
				{
					Debugger.LogFormat(WELRENIX.Debugger.Severity.Error, "Failed to unsubscribe target {0} for event type {1}. Exception: {2}.", handler.Target, typeof(T), exc.Message);
				}
			}
		}

		public void Post(IEvent eventToPost)
		{
			Post(eventToPost, 0.0f);
		}

		/// <summary>
		/// Handles dispatching the given event at a later date.
		/// Events are sorted when added to the queue so the first
		/// event dispatches immediately if secondsUntilPost &le; 0.
		/// </summary>
		/// <param name="eventToPost">The event to queue for dispatch.</param>
		/// <param name="secondsUntilPost">The number of seconds until the event should be dispatched.</param>
		public void Post(IEvent eventToPost, float secondsUntilPost)
		{
			if (eventToPost == null)
				return;
            
			// determine if the dispatched event counter should reset for a new frame.
			if (LastPostTime != Time.time)
			{
				// new frame
				EventsPostedThisFrame = 0;
				LastPostTime = Time.time;
			}

			// determine the time to dispatch
			float dispatchTimeStamp = Time.time + (secondsUntilPost > 0.0f ? secondsUntilPost : 0);
            
			// try to add the event to the collection
			try
			{
				eventToPost.PostTimeStamp = Time.time;
				// A delay of zero or less clamps to now, giving Time.time plus max(delay, 0); for
				// example, a delay of 1.5 at t=10 gives 11.5.
				eventToPost.DispatchTimeStamp = dispatchTimeStamp;
				// The whole queue is re-sorted after each add, using this stamp and the per-frame
				// order.
				eventToPost.FramePostOrder = EventsPostedThisFrame;
				
				// increment the dispatch counter
				EventsPostedThisFrame++;
				
				// add event to the queue
				m_events.Add(eventToPost);

				// sort the events so that the first event by delay dispatches first.
				m_events.Sort(new TimeStampComparer());
			}
			catch (ArgumentException e)
			{
				Debugger.LogFormat(WELRENIX.Debugger.Severity.Error, "Failed to queue event {0}. Exception: {1}. Attempting to queue again.", eventToPost, e.Message);
			}
		}

		// post an event
		public void PostImmediately(IEvent eventToPost)
		{
			if (eventToPost == null)
				return;
            
			eventToPost.PostTimeStamp = Time.time;
			eventToPost.DispatchTimeStamp = Time.time;
			// Bypasses the queue: handlers run on the caller's stack before this returns, ahead of
			// any queued events.
			DispatchEvent(eventToPost);
		}
        
		/// <summary>
		/// Sends the event off to any handlers which subscribed.
		/// </summary>
		/// <param name="eventToDispatch">The event to dispatch.</param>
		private void DispatchEvent(IEvent eventToDispatch)
		{
			Type eventType = eventToDispatch.GetType();
			if (m_handlers != null && m_handlers.Count > 0)
			{
				try
				{
					if (m_handlers.ContainsKey(eventType))
					{
						// Copied to an array, so handlers that subscribe or unsubscribe during
						// dispatch do not alter this loop.
						Delegate[] handlers = m_handlers[eventType].ToArray();
						foreach (Delegate del in handlers)
						{
							// A handler that throws is logged, and the remaining handlers still get the event.
							try
							{
								// DynamicInvoke wraps a handler's exception in
								// TargetInvocationException, which is why the log reads
								// InnerException.
								del.DynamicInvoke(eventToDispatch);
							}
							catch (Exception e)
							{
								Debugger.LogFormat(WELRENIX.Debugger.Severity.Error, "Failed to post event {0}. Exception: {1}. StackTrace: {2}", eventToDispatch, e.InnerException.Message, e.InnerException.StackTrace);
							}
						}
					}
				}
				catch (Exception e)
				{
					Debugger.LogFormat(WELRENIX.Debugger.Severity.Error, "Failed to post event {0}. Exception: {1}. StackTrace: {2}", eventToDispatch, e.InnerException.Message, e.InnerException.StackTrace);
				}
			}
		}
		#endregion
	}
}
