// Stands in for 2D Toolkit's tk2dBaseSprite: the base of the tk2d sprite components.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>
	/// The definition of the sprite shown; whoever builds the scene sets it, as tk2d's inspector would.
	/// </summary>
	public tk2dSpriteDefinition CurrentSprite { get; set; } = new tk2dSpriteDefinition();

	/// <summary>
	/// The tint the sprite is drawn with (its alpha fades it).
	/// </summary>
	public Color color { get; set; } = Color.white;
}
