/*
 * Sets the scene ambient light to the chosen color every frame, editor included.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class AmbientLightAdjuster : MonoBehaviour 
{
	public Color ambientLightColor = Color.red;
	
	void Update()
	{
		RenderSettings.ambientLight = ambientLightColor;
	}
}
