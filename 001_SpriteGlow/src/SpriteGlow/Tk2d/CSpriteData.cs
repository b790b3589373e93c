/*
 * Records where one sprite sits in its atlas, in pixels and in UV space, with the material and
 * shader used to draw its glow.
 */
using UnityEngine;
using SpriteGlow.Tk2d;

namespace SpriteGlow.Tk2d
{
	public class CSpriteData
	{
		public tk2dSprite Sprite;
		public CAtlasData Atlas;
		public SpriteGlow_Tk2dSprite SpriteGameObject;
		public Material Material;
		public Shader Shader;

		public int X;
		public int Y;
		public int Width;
		public int Height;
		public Vector4 UVDims = new Vector4( 0, 0, 0, 0 );
		public bool IsReady = true;
		
		private Vector4 m_bloatVector;

		public void SetBloatVector( float p_bloatWidth, float p_bloatHeight )
		{
			// A flipped tk2d sprite is stored turned in the atlas, so its width and height scale
			// factors are swapped.
			if(Sprite.CurrentSprite.flipped == tk2dSpriteDefinition.FlipMode.None)
			{
				m_bloatVector = new Vector4( p_bloatWidth, p_bloatHeight, 1, 1 );
			}
			else
			{
				m_bloatVector = new Vector4( p_bloatHeight, p_bloatWidth, 1, 1 );
			}
		}

		public Vector4 GetBloatVector()
		{
			return m_bloatVector;
		}
	}
}
