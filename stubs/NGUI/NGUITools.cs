// Stands in for NGUI 2.x NGUITools: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Instantiates prefab as a child of parent, at the parent's origin with unit scale, on the
	/// parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// The first camera whose culling mask draws the layer, or null.
	/// </summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if ((cam.cullingMask & (1 << layer)) != 0)
			{
				return cam;
			}
		}
		return null;
	}
}
