/*
 * A sliced sprite whose reported type is always tiled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	public override Type type { get { return Type.Tiled; } }
}
