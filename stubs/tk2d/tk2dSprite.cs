// Stands in for 2D Toolkit's tk2dSprite: a sprite from a tk2d sprite collection.
public class tk2dSprite : tk2dBaseSprite
{
}
