/*
 * Adds LightValue to the room lighting after an optional TimeDelay, keeps it while the attached
 * animation plays, then subtracts it again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays an animation with some lighting
/// </summary>
public class LightWhileAnimating : MonoBehaviour
{
	/// <summary>
	/// Determines how much light is added
	/// </summary>
	public int LightValue = 10;
	public float TimeDelay;

	private bool m_lightOn;

	private void Start()
	{
		StartCoroutine(LightRoutine());
	}

	private void OnDestroy()
	{
		StopAllCoroutines();

		// m_lightOn is only true between the add and the subtract, so destroying mid-animation
		// removes exactly the light that was added.
		if (m_lightOn)
		{
			LightingManager.Instance.UpdateRoomLighting(-LightValue);
		}
	}

	private IEnumerator LightRoutine()
	{
		if (TimeDelay > 0)
		{
			yield return new WaitForSeconds(TimeDelay);
		}

		m_lightOn = true;
		LightingManager.Instance.UpdateRoomLighting(LightValue);

		while (animation != null && animation.isPlaying)
		{
			yield return null;
		}

		LightingManager.Instance.UpdateRoomLighting(-LightValue);
		m_lightOn = false;
	}
}
