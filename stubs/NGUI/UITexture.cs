// Stands in for NGUI 2.x UITexture: a widget that shows one texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}
