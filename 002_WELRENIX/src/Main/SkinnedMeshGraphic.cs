/*
 * Shows or hides a skinned-mesh item graphic by toggling the renderers of every
 * SkinnedMeshRenderer found under it in Awake.
 */
using System.Collections.Generic;

using UnityEngine;

namespace WELRENIX.Main
{
	public class SkinnedMeshGraphic : ItemGraphic
	{
		private List< SkinnedMeshRenderer > m_meshRenderers = new List< SkinnedMeshRenderer >();

		private void Awake()
		{
			SkinnedMeshRenderer[] renderers = GetComponentsInChildren< SkinnedMeshRenderer >();
			m_meshRenderers.AddRange( renderers );
		}

		public override void Enable( bool enable, float duration )
		{
			// Enable also sets clickability and ignores the duration, while the isVisible setter
			// below switches renderers only.
			isClickable = enable;
			m_meshRenderers.ForEach( mr => mr.renderer.enabled = enable );
		}

		public override bool isVisible
		{
			get
			{
				if( m_meshRenderers.Count > 0 )
				{
					return m_meshRenderers[ 0 ].renderer.enabled;
				}
				else
				{
					return false;
				}
			}
			set
			{
				m_meshRenderers.ForEach( mr => mr.renderer.enabled = value );
			}
		}
	}
}
