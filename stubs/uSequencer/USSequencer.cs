// Stands in for uSequencer 1.x's USSequencer: a cutscene sequence that plays for Duration seconds of
// game time (scaled by PlaybackRate) and raises its playback events.
using UnityEngine;

public class USSequencer : MonoBehaviour
{
	public delegate void PlaybackDelegate();

	/// <summary>
	/// Length of the sequence in seconds, set by whoever builds the scene.
	/// </summary>
	public float Duration = 10f;

	private float m_runningTime;

	public event PlaybackDelegate PlaybackStarted;
	public event PlaybackDelegate PlaybackPaused;
	public event PlaybackDelegate PlaybackStopped;
	public event PlaybackDelegate PlaybackFinished;

	public bool IsPlaying { get; private set; }

	public float PlaybackRate { get; set; } = 1f;

	/// <summary>
	/// Plays on from where it was paused; a finished sequence starts over.
	/// </summary>
	public void Play()
	{
		if (m_runningTime >= Duration)
		{
			m_runningTime = 0f;
		}
		IsPlaying = true;
		Raise(PlaybackStarted);
	}

	public void Pause()
	{
		IsPlaying = false;
		Raise(PlaybackPaused);
	}

	/// <summary>
	/// Stops and rewinds to the start.
	/// </summary>
	public void Stop()
	{
		IsPlaying = false;
		m_runningTime = 0f;
		Raise(PlaybackStopped);
	}

	private void Update()
	{
		if (!IsPlaying)
		{
			return;
		}
		m_runningTime += Time.deltaTime * PlaybackRate;
		if (m_runningTime >= Duration)
		{
			m_runningTime = Duration;
			IsPlaying = false;
			Raise(PlaybackFinished);
		}
	}

	private static void Raise(PlaybackDelegate handler)
	{
		if (handler != null)
		{
			handler();
		}
	}
}
