using UnityEngine;
using WELRENIX.Main;
using WELRENIX.GUI;

/**
 * 
 * NGui Interface
 * 
 * Wrapper around various methods and calls to centralize NGui usage.
 * 
 */
class NguiInterface : IGuiInterface {

	/// <summary>
	/// Forwards straight to NGUI so callers need no NGUI types.
	/// </summary>
	public void TweenPos(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition.Begin(go, duration, pos);
	}
	
	public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return NGUITools.AddChild(parent, prefab);
	}
	
	/// <summary>
	/// Tooltip calls are accepted and do nothing.
	/// </summary>
	public void ShowTooltip(string message)
	{
	}
	
	public void HideTooltip()
	{
	}
}
