// Stands in for NGUI 2.x UICheckbox: a toggle (a radio button when it has a radioButtonRoot) that
// reports its state with the message functionName ("OnActivate") to eventReceiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public Transform radioButtonRoot;
	public bool startsChecked = true;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	private bool m_checked = true;
	private bool m_reported;

	/// <summary>
	/// Checking a radio button unchecks the others under its root; a checked radio button can only
	/// be unchecked that way, unless optionCanBeNone is set.
	/// </summary>
	public bool isChecked
	{
		get { return m_checked; }
		set
		{
			if (radioButtonRoot == null || value || optionCanBeNone)
			{
				Set(value);
			}
		}
	}

	/// <summary>
	/// Reports the starting state: eventReceiver then hears about it once.
	/// </summary>
	private void Start()
	{
		if (eventReceiver == null)
		{
			eventReceiver = gameObject;
		}
		m_checked = !startsChecked;
		m_reported = true;
		Set(startsChecked);
	}

	/// <summary>
	/// Sent by NGUI's UICamera when the checkbox is clicked.
	/// </summary>
	private void OnClick()
	{
		if (enabled)
		{
			isChecked = !m_checked;
		}
	}

	/// <summary>
	/// Before Start the state is only stored; Start reports it.
	/// </summary>
	private void Set(bool state)
	{
		if (!m_reported)
		{
			m_checked = state;
			startsChecked = state;
			return;
		}
		if (m_checked == state)
		{
			return;
		}
		if (radioButtonRoot != null && state)
		{
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
			{
				if (other != this && other.radioButtonRoot == radioButtonRoot)
				{
					other.Set(false);
				}
			}
		}
		m_checked = state;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, m_checked, SendMessageOptions.DontRequireReceiver);
		}
	}
}
