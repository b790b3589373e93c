// Stands in for NGUI 2.x UITweener: the base of the tweens; it plays once over its duration in game
// time, then disables itself and sends callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float m_factor;

	/// <summary>
	/// Applies the tween at factor 0 (start) to 1 (end).
	/// </summary>
	protected abstract void Sample(float factor);

	/// <summary>
	/// Starts the tween over, as NGUI's Begin does: the receiver is cleared, and a duration of 0 or
	/// less jumps to the end at once, with no message.
	/// </summary>
	protected void Restart(float time)
	{
		duration = time;
		m_factor = 0f;
		eventReceiver = null;
		callWhenFinished = null;
		enabled = true;
		if (time <= 0f)
		{
			Sample(1f);
			enabled = false;
		}
	}

	private void Update()
	{
		m_factor = duration > 0f ? Mathf.Clamp01(m_factor + Time.deltaTime / duration) : 1f;
		Sample(m_factor);
		if (m_factor < 1f)
		{
			return;
		}
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
