// Stands in for NGUI 2.x UIPopupList: a list of choices whose selection is sent with the message
// functionName ("OnSelectionChange") to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	private string m_selection;

	public string selection
	{
		get { return m_selection; }
		set
		{
			if (m_selection == value)
			{
				return;
			}
			m_selection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, m_selection, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
