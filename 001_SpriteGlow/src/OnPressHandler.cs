/*
 * Posts the configured GuiMessage to GuiManager each time OnPress runs.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.GUI;

class OnPressHandler : MonoBehaviour {
	public string GuiMessage = string.Empty;
	
	void OnPress()
	{
		GuiManager.Instance.Post( GuiMessage );
	}
}
