// Stands in for NGUI 2.x UISprite: a widget showing a named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	public UIAtlas atlas { get; set; }

	public string spriteName { get; set; }

	/// <summary>
	/// How the sprite is drawn; subclasses such as UISlicedSprite and UITiledSprite report theirs.
	/// </summary>
	public virtual Type type { get { return Type.Simple; } }
}
