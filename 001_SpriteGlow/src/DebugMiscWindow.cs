/*
 * Debug panel with two buttons, one resetting local stats through StatManager and one asking Unity
 * to unload unused assets. The whole panel is draggable.
 */
using WELRENIX.Main;
using UnityEngine;

public class DebugMiscWindow : DebugMenuWindow
{
	public override string Name
	{
		get
		{
			return "Misc";
		}
	}

	public override void ShowWindow(int windowID)
	{
        if (GUILayout.Button("Reset Local Stat Data"))
        {
            StatManager.Instance.ResetStats();
        }
        if (GUILayout.Button("Unload Unused Assets"))
        {
            Resources.UnloadUnusedAssets();
		}

		GUI.DragWindow();
	}
}
