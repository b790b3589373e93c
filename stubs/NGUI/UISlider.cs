// Stands in for NGUI 2.x UISlider: a 0..1 value, optionally in steps, reported with the message
// functionName ("OnSliderChange") to eventReceiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps;

	private float m_value = 1f;

	/// <summary>
	/// Kept within 0..1 and, with more than one step, on the nearest step; a change is sent to
	/// eventReceiver.
	/// </summary>
	public float sliderValue
	{
		get { return m_value; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (numberOfSteps > 1)
			{
				val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			if (val == m_value)
			{
				return;
			}
			m_value = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, m_value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
