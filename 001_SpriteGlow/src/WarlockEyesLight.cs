/*
 * On start, it forces the room lighting to LightValue and fades a bleach bypass on the camera
 * named SceneCamera from 0 to 1 over TimeDelay. It then waits for the animation to stop and
 * reverses both. On destroy, it ends forced lighting if it is still on and deactivates the effect.
 */
using System.Collections;
using WELRENIX.Main;
using UnityEngine;

/// <summary>
/// Plays an animation with some lighting
/// </summary>
public class WarlockEyesLight : MonoBehaviour
{
	/// <summary>
	/// Determines how much light is added
	/// </summary>
	public int LightValue = 10;
	public float TimeDelay;

	private bool m_lightOn;
	private Camera m_sceneCamera;
	private BleachBypass m_bleachBypass;

	private void Awake()
	{

		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.name == "SceneCamera")
			{
				m_sceneCamera = cam;
				break;
			}
		}
	}
	private void Start()
	{
		if (m_bleachBypass == null)
		{
			m_bleachBypass = new BleachBypass(m_sceneCamera, 0f);
			m_bleachBypass.Amount = 0f;
		}

		StartCoroutine(LightRoutine());
	}

	private void OnDestroy()
	{
		StopAllCoroutines();

		if (m_lightOn)
		{
			LightingManager.Instance.ForceRoomLightingEnd(TimeDelay);
		}

		if (m_bleachBypass != null)
		{
			m_bleachBypass.Deactivate();
			m_bleachBypass = null;
		}
	}

	private IEnumerator LightRoutine()
	{
		m_bleachBypass.Activate();

		m_lightOn = true;
		LightingManager.Instance.ForceRoomLightingStart(LightValue, TimeDelay);
		yield return StartCoroutine(Bleach(0f, 1f, TimeDelay));

		while (animation != null && animation.isPlaying)
		{
			yield return null;
		}

		LightingManager.Instance.ForceRoomLightingEnd(TimeDelay);
		m_lightOn = false;
		yield return StartCoroutine(Bleach(1f, 0f, TimeDelay));
	}

	private IEnumerator Bleach(float startValue, float endValue, float duration)
	{
		// A zero duration sets the end value in one step rather than dividing by zero.
		if (duration == 0.0f)
		{
			SetBleachAmount(endValue);
		}
		else
		{
			float startTime = Time.time;
			float timeElapsed = 0f;
			// On the last pass the elapsed time reaches duration and Mathf.Lerp clamps t to 1, so
			// the final amount set is exactly endValue.
			while (timeElapsed < duration)
			{
				timeElapsed = Time.time - startTime;
				SetBleachAmount(Mathf.Lerp(startValue, endValue, timeElapsed / duration));
				yield return null;
			}
		}
	}

	private void SetBleachAmount(float value)
	{
		m_bleachBypass.Amount = value;
		m_bleachBypass.Update();
	}
}
