/*
 * A single shared registry that maps animation IDs to IAnimation objects. WelrenixAnimation adds
 * itself on awake and removes itself on destroy, and other code fetches animations by ID.
 */
using System.Collections.Generic;

namespace WELRENIX.Animation
{
	/// <summary>
	/// Singleton instance that maintains animations.
	/// </summary>
	public class AnimationManager
	{
		public static AnimationManager Instance
		{
			get
			{
				return m_instance;
			}
		}

		public void AddAnimation(IAnimation animation)
		{
			// A duplicate ID replaces the earlier entry, so the last one registered wins. It logs
			// at Normal severity instead of throwing.
			if (m_animations.ContainsKey(animation.ID))
			{
				m_animations [animation.ID] = animation;
				Debugger.LogFormat(Debugger.Severity.Normal, "Animation object with id {0} already exists. Replacing existing entry.", animation.ID);
			}
			else
			{
				m_animations.Add(animation.ID, animation);
			}
		}

		public void RemoveAnimation(IAnimation animation)
		{
			// Removal goes by the passed object's ID, so it drops whatever object now holds that
			// ID, even a replacement.
			if (m_animations.ContainsKey(animation.ID))
			{
				m_animations.Remove(animation.ID);
			}
		}

		public IAnimation GetAnimation(string id)
		{
			if (m_animations.ContainsKey (id)) 
			{
				return m_animations [id];
			} 
			else 
			{
				// An unknown ID logs an error and returns null, so callers must check for null.
				Debugger.LogFormat (Debugger.Severity.Error, "An animation with id {0} does not exist.", id);
				return null;
			}
		}

		private static readonly AnimationManager m_instance = new AnimationManager();

		private Dictionary<string, IAnimation> m_animations = new Dictionary<string, IAnimation>();
	}
}
