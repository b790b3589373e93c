// Stands in for 2D Toolkit's tk2dSpriteDefinition: where one sprite sits in its atlas.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public enum FlipMode
	{
		None,
		Tk2d,
		TPackerCW,
	}

	/// <summary>
	/// How the sprite is stored rotated in the atlas.
	/// </summary>
	public FlipMode flipped;

	/// <summary>
	/// The atlas material; its mainTexture is the atlas.
	/// </summary>
	public Material material;

	/// <summary>
	/// Size of one texel in sprite space.
	/// </summary>
	public Vector2 texelSize;

	/// <summary>
	/// Atlas coordinates of the quad's corners: [0] is the lower left, [3] the upper right.
	/// </summary>
	public Vector2[] uvs = new Vector2[4];
}
