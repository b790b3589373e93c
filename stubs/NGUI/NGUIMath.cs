// Stands in for NGUI 2.x NGUIMath: the helpers the game calls.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// NGUI shifts by half a pixel only for Direct3D 9; this stand-in draws nothing, so pos is
	/// returned unchanged.
	/// </summary>
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
	{
		return pos;
	}
}
