// Stands in for NGUI 2.x UIDraggablePanel: a panel whose contents the player drags to scroll.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>
	/// Scrolls back to the start. Nothing is measured or drawn here, so there is nothing to move.
	/// </summary>
	public void ResetPosition()
	{
	}
}
