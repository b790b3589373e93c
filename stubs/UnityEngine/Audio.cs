// Stands in for Unity's audio: AudioClip (blank, with a length from a WAV header), AudioSource (plays for the clip's length), AudioListener.
using System;
using System.Text;

namespace UnityEngine
{
	/// <summary>A blank clip: its length comes from a WAV header if there is one, else 0.</summary>
	public sealed class AudioClip : Object
	{
		internal AudioClip(byte[] file)
		{
			int byteRate = 0;
			for (int pos = 12; file.Length >= 12 && Encoding.ASCII.GetString(file, 0, 4) == "RIFF" && pos + 8 <= file.Length; pos += 8 + BitConverter.ToInt32(file, pos + 4))
			{
				string id = Encoding.ASCII.GetString(file, pos, 4);
				if (id == "fmt " && pos + 16 <= file.Length)
				{
					byteRate = BitConverter.ToInt32(file, pos + 16);
				}
				else if (id == "data" && byteRate > 0)
				{
					length = (float)BitConverter.ToInt32(file, pos + 4) / byteRate;
				}
			}
		}

		public float length { get; private set; }
	}

	/// <summary>isPlaying stays true until the clip's length has passed in game time (always, when looping).</summary>
	public class AudioSource : Behaviour
	{
		double m_playStart = double.NaN;
		double m_playedBeforePause;
		double m_oneShotEnd;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;

		public bool isPlaying
		{
			get
			{
				bool main = !double.IsNaN(m_playStart) && clip != null && (loop || Time.s_time - m_playStart < clip.length);
				return main || Time.s_time < m_oneShotEnd;
			}
		}

		public void Play()
		{
			m_playStart = Time.s_time - m_playedBeforePause;
			m_playedBeforePause = 0;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			m_oneShotEnd = Math.Max(m_oneShotEnd, Time.s_time + (clip != null ? clip.length : 0f));
		}

		public void Pause()
		{
			if (!double.IsNaN(m_playStart))
			{
				m_playedBeforePause = Time.s_time - m_playStart;
				m_playStart = double.NaN;
			}
		}

		public void Stop()
		{
			m_playStart = double.NaN;
			m_playedBeforePause = 0;
			m_oneShotEnd = 0;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
