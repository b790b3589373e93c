/*
 * Holds an atlas's size, source pixels and the glow copy built from them.
 */
using UnityEngine;

namespace SpriteGlow.Tk2d
{
	public class CAtlasData
	{
		public int Width;
		public int Height;

		public Texture2D BaseTexture;
		public Texture2D GlowTexture;

		public Color32[] BasePixels;
		public Color32[] GlowPixels;
	}
}
