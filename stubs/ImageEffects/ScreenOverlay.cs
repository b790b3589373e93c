// Stands in for the Standard Assets image effect ScreenOverlay: a camera overlay of some intensity.
using UnityEngine;

public class ScreenOverlay : MonoBehaviour
{
	public float intensity = 1f;
}
