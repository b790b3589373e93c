/*
 * Drives an item graphic made of particle effects: Awake gathers every ParticleSystem and
 * ParticleEmitter under the object, and visibility, Enable and SetAlpha all end in
 * UpdateSystemsAndEmitters, which switches emission for the whole set at once. Fade durations are
 * ignored, so changes are immediate, and the graphic never reports itself clickable.
 */
using System.Collections.Generic;

using UnityEngine;

namespace WELRENIX.Main
{
	public class ParticleGraphic : ItemGraphic
	{
		protected List< ParticleSystem > m_particleSystems = new List< ParticleSystem >();
		protected List< ParticleEmitter > m_particleEmitters = new List< ParticleEmitter >();

		protected virtual void Awake()
		{
			if( string.IsNullOrEmpty( StateID ) )
			{
				Debugger.LogFormat( Debugger.Severity.Error, "ParticleGraphic for item {0} did not have a StateID defined.", StateID );
			}

			ParticleSystem[] systems = GetComponentsInChildren< ParticleSystem >();
			m_particleSystems.AddRange( systems );

			ParticleEmitter[] emitters = GetComponentsInChildren< ParticleEmitter >();
			m_particleEmitters.AddRange( emitters );
		}

		protected virtual void Start()
		{
		}

		public override bool isClickable
		{
			get { return false; }
			set { /* no-op */ }
		}

		public override bool isVisible
		{
			get
			{
				if( m_particleSystems.Count > 0 )
				{
					// Systems take priority: emitters are checked only when no ParticleSystem was
					// found, and with neither the graphic reads as hidden.
					return m_particleSystems[ 0 ].enableEmission;
				}
				else if( m_particleEmitters.Count > 0 )
				{
					return m_particleEmitters[ 0 ].emit;
				}

				return false;
			}
			// The assigned value turns emission on or off.
			set { Enable( value, 0.0f ); }
		}

		public override void Enable( bool enable, float fadeDuration )
		{
			UpdateSystemsAndEmitters( enable );
		}

		public override void SetAlpha( float alpha, float fadeDuration, bool? makeClickable = default( bool? ) )
		{
			// Any positive alpha means fully on, so 0.1 starts emission just as 1.0 does, while 0
			// or below stops it.
			bool enable = alpha > 0.0f;

			UpdateSystemsAndEmitters( enable );
		}

		public override void OnClick()
		{
		}

		protected void UpdateSystemsAndEmitters( bool enable )
		{
			m_particleSystems.ForEach( p => p.enableEmission = enable );
			m_particleEmitters.ForEach( e => e.emit = enable );

			if( enable )
			{
				m_particleSystems.ForEach( p => p.Play() );
			}
			else
			{
				m_particleSystems.ForEach( p => p.Stop() );
			}
		}
	}
}
