// Stands in for NGUI 2.x UISlicedSprite: a sprite drawn as a nine-slice.
public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}
