using UnityEngine;
using SpriteGlow.Tk2d;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// This class will get all SpriteGlow_Tk2dSprite components, and manage copying their images into atlases.
/// It will also manage the binding of the new textures.
/// </summary>
public class SpriteGlow_Tk2dScene : MonoBehaviour
{
	/// <summary>
	/// These flags connect the worker thread and the main thread. Texture creation must run on the
	/// main thread in Update.
	/// </summary>
	private volatile bool m_doneCreatingGlows = false;
	private bool m_doneCreatingTextures = false;
	private List<CSpriteData> m_spritesInScene = new List<CSpriteData>();

	/// <summary>
	/// Dictionary of sprite atlas textures to new textures.
	/// </summary>
	private static Dictionary<Texture2D, CAtlasData> sm_textureToAtlasData = new Dictionary<Texture2D, CAtlasData>();

	public void Initialize()
	{
		SpriteGlow_Tk2dSprite[] sprites = GetComponentsInChildren<SpriteGlow_Tk2dSprite>();

		Debug.Log( "Found " + sprites.Length + " GlowSprites in the scene." );

		foreach(SpriteGlow_Tk2dSprite s in sprites)
		{
			tk2dSprite t = s.GetComponent<tk2dSprite>();

			if(t == null)
			{
				Debug.LogError( "A SpriteGlowTk2dSprite component was found on a GameObject that didn't have a Tk2dSprite component." );
				continue;
			}

			CAtlasData ad = GetAtlasDataForSprite( t );

			if(ad != null)
			{
				CSpriteData sd = TranslateSpriteToGlowAtlas( t, ad, s.InternalGlow ? 0 : s.GlowWidth );

				if(sd != null)
				{
					s.InitializeGlow( sd );

					m_spritesInScene.Add( sd );
					// The sprite is marked not ready until its glow texture has been applied.
					sd.IsReady = false;
				}
			}
		}

		m_doneCreatingGlows = m_doneCreatingTextures = false;

		// The glow pixels are worked out on a pool thread, which may only touch arrays and never
		// Unity objects.
		ThreadPool.QueueUserWorkItem
		(
			delegate
			{
				foreach(CSpriteData cur in m_spritesInScene)
				{
					// The loop variable is copied so that the lambdas capture the current sprite.
					CSpriteData x = cur;

					if(x.SpriteGameObject.OnlyHighlightSprite)
					{
						continue; //skip
					}

					System.Func<Color32, bool> predicate;

					if(x.SpriteGameObject.InternalGlow)
					{
						predicate = delegate( Color32 _px ) //if Item glow is on the inside, then cut all pixels less than the prescribed alpha                
						{
							return _px.a < x.SpriteGameObject.AlphaCutoff;
						};
					}
					else
					{
						predicate = delegate( Color32 _px ) //if the item glow is on the outside, then look for pixels greater or equal to prescribed alpha
						{
							return _px.a >= x.SpriteGameObject.AlphaCutoff;
						};
					}

					CSpriteHighlighter glow = new CSpriteHighlighter( x.Atlas.GlowPixels, x.Atlas.Width, predicate );

					glow.InsertGlowPixels( x.SpriteGameObject.GlowWidth, x.X, x.Y, x.Width, x.Height );
				}

				m_doneCreatingGlows = true;
			}
		);
	}

	public void Update()
	{
		if(m_doneCreatingGlows && !m_doneCreatingTextures)
		{
			CreateAndApplyTextures();
			m_doneCreatingTextures = true;
		}
	}

	private void CreateAndApplyTextures()
	{
		foreach(CAtlasData h in sm_textureToAtlasData.Values)
		{
			// Runs on the main thread, because Unity textures cannot be made on a worker thread.
			h.GlowTexture = new Texture2D( h.Width, h.Height );
			h.GlowTexture.SetPixels32( h.GlowPixels );
			h.GlowTexture.Apply();
		}

		foreach(CSpriteData cur in m_spritesInScene)
		{
			cur.Material.mainTexture = cur.Atlas.GlowTexture;
			cur.IsReady = true;
		}
	}

	private void OnDestroy()
	{
		// The glow textures and the cached atlas pixels go with the scene; the next one builds its own.
		foreach(CAtlasData h in sm_textureToAtlasData.Values)
		{
			Destroy( h.GlowTexture );
		}
		sm_textureToAtlasData.Clear();
	}

	public CSpriteData TranslateSpriteToGlowAtlas( tk2dSprite p_sprite, CAtlasData p_atlas, int p_glowWidth )
	{
		CSpriteData sd = new CSpriteData { Sprite = p_sprite, Atlas = p_atlas };

		float u1 = p_sprite.CurrentSprite.uvs[0].x;
		float v1 = p_sprite.CurrentSprite.uvs[0].y;
		float width = p_sprite.CurrentSprite.uvs[3].x - u1;
		float height = p_sprite.CurrentSprite.uvs[3].y - v1;

		// Adding 0.5 rounds the far corner to the nearest pixel, while the near corner below is
		// truncated.
		int x2 = (int)(p_sprite.CurrentSprite.uvs[3].x * p_atlas.Width + 0.5f);
		int y2 = (int)(p_sprite.CurrentSprite.uvs[3].y * p_atlas.Height + 0.5f);

		sd.UVDims = new Vector4( u1 + width / 2, v1 + height / 2, p_sprite.CurrentSprite.texelSize.x * width, p_sprite.CurrentSprite.texelSize.y * height );
		
		int xNow = sd.X = (int)(u1 * p_atlas.Width);
		int yNow = sd.Y = (int)(v1 * p_atlas.Height);

		// The far corner is the edge after the last pixel. For example, running from x 10 to 20
		// gives a width of 10.
		sd.Width = x2 - xNow;
		sd.Height = y2 - yNow;

		if(p_glowWidth == 0) //we don't need width==0 since we aren't bloating the sprite... so just copy the input pixels to the output atlas
		{
			sd.SetBloatVector( 1, 1 );

			if(p_atlas.BasePixels == null)
			{
				p_atlas.BasePixels = p_atlas.BaseTexture.GetPixels32();
			}

			int n = yNow * p_atlas.Width + xNow;
			// This skips the rest of each atlas row after copying the sprite's columns.
			int nInc = p_atlas.Width - sd.Width;

			for(int y = 0; y < sd.Height; ++y)
			{
				for(int x = 0; x < sd.Width; ++x)
				{
					p_atlas.GlowPixels[n] = p_atlas.BasePixels[n];
					++n;
				}

				n += nInc;
			}
		}
		else
		{
			// The glow border is reserved on every side. For example, width 40 with a glow of 5
			// leaves an interior of 30.
			int bloatWidthInterior = sd.Width - p_glowWidth * 2;
			int bloatHeightInterior = sd.Height - p_glowWidth * 2;

			// width/height for us is (bloatWidthInterior - 1).
			sd.SetBloatVector( (float)sd.Width / Mathf.Max( bloatWidthInterior - 1, 1 ), (float)sd.Height / Mathf.Max( bloatHeightInterior - 1, 1 ) );

			int xAbsoluteBase = sd.X + p_glowWidth;
			int yAbsoluteBase = sd.Y + p_glowWidth;

			//pixel width and height.
			float pWidth = width / sd.Width;
			float pHeight = height / sd.Height;

			Debug.LogWarning( "UV Pix Width/Height: " + pWidth + "   " + pHeight );

			for(int y = 0; y < bloatHeightInterior; ++y)
			{
				float yAbs = v1 + (y / (float)Mathf.Max( bloatHeightInterior - 1, 1 )) * (height - pHeight) + pHeight / 2f;

				for(int x = 0; x < bloatWidthInterior; ++x)
				{
					float xAbs = u1 + (x / (float)Mathf.Max( bloatWidthInterior - 1, 1 )) * (width - pWidth) + pWidth / 2f;

					Color32 p;

					// The sprite is resampled into the smaller interior, leaving the border free
					// for the glow pass.
					Color addColor = sd.Atlas.BaseTexture.GetPixelBilinear(xAbs, yAbs);
					p = new Color32( (byte)(addColor.r * 255 + 0.5f), (byte)(addColor.g * 255 + 0.5f), (byte)(addColor.b * 255 + 0.5f), (byte)(addColor.a * 255 + 0.5f) );
					int offset = (x + xAbsoluteBase) + (y + yAbsoluteBase) * sd.Atlas.Width;

					sd.Atlas.GlowPixels[offset] = p;
				}
			}
		}

		return sd;
	}

	private static CAtlasData GetAtlasDataForSprite( tk2dSprite p_sprite )
	{
		CAtlasData ad;
		Texture2D t = p_sprite.CurrentSprite.material.mainTexture as Texture2D;

		if(t == null)
		{
			Debug.LogError( "Cannot cast the Texture on sprite " + p_sprite.name + " to a Texture2d object." );
			return null;
		}

		// Atlases are cached by their base texture, so each one is read from the GPU only once.
		if(!sm_textureToAtlasData.TryGetValue( t, out ad ))
		{
			Color32[] pixels = t.GetPixels32();

			ad = new CAtlasData
			{
				Width = t.width,
				Height = t.height,
				BasePixels = pixels,
				BaseTexture = t,
				GlowPixels = new Color32[pixels.Length]
			};

			sm_textureToAtlasData[t] = ad;
		}

		return ad;
	}
}
