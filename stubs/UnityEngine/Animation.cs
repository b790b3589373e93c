// Stands in for Unity's legacy Animation: named states that play for their clip's length (0 for the blank clips here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
	}

	/// <summary>A state plays from time at speed until it passes its length (or 0 when played backwards).</summary>
	public sealed class AnimationState
	{
		internal bool m_playing;
		double m_start;
		float m_time;

		public string name { get; internal set; }
		public bool enabled { get; set; }
		public float length { get; internal set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }

		public float time
		{
			get { return m_playing ? m_time + (float)(Time.s_time - m_start) * speed : m_time; }
			set
			{
				m_time = value;
				m_start = Time.s_time;
			}
		}

		internal bool isPlaying
		{
			get { return m_playing && (speed >= 0f ? time < length : time > 0f); }
		}

		/// <summary>Plays on from the current time (set time first to start elsewhere); a finished state starts over.</summary>
		internal void Play()
		{
			float at = time;
			bool finished = length > 0f && (speed >= 0f ? at >= length : at <= 0f);
			m_playing = enabled = true;
			weight = 1f;
			time = finished ? (speed >= 0f ? 0f : length) : at;
		}

		/// <summary>Stopping rewinds, as in Unity.</summary>
		internal void Stop()
		{
			m_playing = enabled = false;
			time = 0f;
		}
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }

		/// <summary>The state with that name, made on first use (a missing clip has length 0).</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_states.TryGetValue(name, out state))
				{
					m_states[name] = state = new AnimationState { name = name };
				}
				return state;
			}
		}

		public bool isPlaying { get { return m_states.Values.Any(s => s.isPlaying); } }

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>Stops the other states and plays this one.</summary>
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState state in m_states.Values.Where(s => s != target))
			{
				state.Stop();
			}
			target.Play();
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in m_states.Values)
			{
				state.Stop();
			}
		}

		public void Stop(string name)
		{
			this[name].Stop();
		}

		public void Rewind()
		{
			foreach (AnimationState state in m_states.Values)
			{
				state.time = 0f;
			}
		}

		public void Sample()
		{
		}
	}
}
