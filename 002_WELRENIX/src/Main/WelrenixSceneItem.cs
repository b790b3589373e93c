/*
 * Extends WelrenixItem so that each state change or alpha change is mirrored in its child
 * ItemGraphic objects, the room lighting total and the scene audio. Graphics whose StateID matches
 * the current state are shown and the rest are hidden. Lighting and audio are tracked by
 * difference: a visible item (saved alpha above 0) adds its state's light value and audio, and
 * removes them on state change, on fading to 0 or on destruction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using WELRENIX.GameData;
using WELRENIX.EventSystem;
using WELRENIX.Utility;
using WELRENIX.Input;
using WELRENIX.Sound;

using WELRENIX.GameData.Serializables;

namespace WELRENIX.Main
{
	/// <summary>
	/// Adds per-state graphics, room lighting, ambient audio and a selection glow to WelrenixItem.
	/// </summary>
	public class WelrenixSceneItem : WelrenixItem
	{
		private SelectedEffect m_selectedEffect;
		private string EffectPrefabName = "GlowSelectionEffect";

		private List< ItemGraphic > m_graphics = new List< ItemGraphic >();

		private void CleanupEffect()
		{
			if( m_selectedEffect != null )
			{
				m_selectedEffect.Disable();
				UnityEngine.Object.Destroy( m_selectedEffect.gameObject );
				m_selectedEffect = null;
			}
		}

		protected override void DoAwake()
		{
			base.DoAwake();
			m_graphics.AddRange( transform.GetComponentsInChildren< ItemGraphic >() );
			m_graphics.ForEach( g => g.Parent = this );
		}

		protected override void DoStart()
		{
			base.DoStart();

			if( StaticData != null )
			{
				bool clickable = true;

				// With no saved clickable flag, clickability follows visibility: alpha 0.6 gives
				// clickable, alpha 0 gives not clickable.
				if( !SavedData.Clickable.HasValue )
					clickable = SavedData.Alpha > 0.0f;
				else
					clickable = SavedData.Clickable.Value;

				// Old and new alpha are equal here, so no lighting or audio change happens; that
				// was already applied by the ChangeState call made in base.DoStart.
				SetAlpha( SavedData.Alpha, SavedData.Alpha, 0.0f, clickable );
			}
		}

		protected override void DoDestroy()
		{
			base.DoDestroy();

			// Passing null as the new state removes this item's light value and audio if it is
			// visible.
			SetLighting( CurrentState, null );
			SetAudio( CurrentState, null );

			CleanupEffect();
		}

		protected override void OnItemSelected( bool selected )
		{
			base.OnItemSelected( selected );

			if( selected )
			{
				if( m_selectedEffect == null )
				{
					// The effect is created once per selection and outlines only graphics of the
					// current state that allow selection.
					GameObject effect = Resources.Load( EffectPrefabName ) as GameObject;
					if( effect != null )
					{
						GameObject outline = UnityEngine.Object.Instantiate( effect ) as GameObject;
						m_selectedEffect = outline.GetComponent< SelectedEffect >();
						m_selectedEffect.transform.parent = transform;
						m_selectedEffect.Initialize( m_graphics.Where( g => g.StateID == CurrentState.ID && g.ShowSelection ) );
						m_selectedEffect.Enable();
					}
				}
			}
			else
			{
				CleanupEffect();
			}
		}

		protected void InitializeGraphics()
		{
			foreach( ItemGraphic graph in m_graphics )
			{
				if( CurrentState != null && graph.StateID == CurrentState.ID )
				{
					graph.isClickable = true;
					graph.isVisible = true;
				}
				else
				{
					graph.isClickable = false;
					graph.isVisible = false;
				}
			}
		}

		public void UpdateGraphics( float fadeDuration = 0.5f )
		{
			if( Enabled )
			{
				foreach( var graph in m_graphics )
				{
					// Non-current graphics are switched off first, then the current ones take the
					// saved alpha.
					if( graph.StateID != CurrentState.ID )
					{
						graph.Enable( false, fadeDuration );
					}
				}

				foreach( var graph in m_graphics )
				{
					if( graph.StateID == CurrentState.ID )
					{
						graph.SetAlpha( SavedData.Alpha, fadeDuration );
					}
				}
			}
		}

		public override void SetAlpha( float oldAlpha, float newAlpha, float fadeDuration, bool makeClickable )
		{
			SetLighting( oldAlpha, newAlpha );
			SetAudio( oldAlpha, newAlpha );

			foreach( ItemGraphic graph in m_graphics )
			{
				// Only graphics of the current state follow the new alpha; the others stay hidden.
				if( graph.StateID == CurrentState.ID )
				{
					graph.SetAlpha( newAlpha, fadeDuration, makeClickable );
				}
			}

			base.SetAlpha( oldAlpha, newAlpha, fadeDuration, makeClickable );
		}

		public override bool ChangeState( string id, float duration = 0.5f )
		{
			ItemState oldState = CurrentState;

			// pass this up to the base
			bool retVal = base.ChangeState( id, duration );

			if( retVal == true )
			{
				UpdateGraphics( duration );
				SetLighting( oldState, CurrentState );
				SetAudio( oldState, CurrentState );
			}

			return retVal;
		}

		private void SetLighting( ItemState oldState, ItemState newState )
		{
			if( SavedData.Alpha > 0.0f )
			{
				// Subtracting the old value and adding the new keeps the room total consistent:
				// moving from light 0.3 to 0.5 first applies -0.3, then +0.5, a net +0.2.
				if( oldState != null )
					LightingManager.Instance.UpdateRoomLighting( -oldState.LightValue, -1.0f );
				if( newState != null )
					LightingManager.Instance.UpdateRoomLighting( newState.LightValue, -1.0f );
			}
		}

		private void SetLighting( float oldAlpha, float newAlpha )
		{
			if( CurrentState != null )
			{
				// Only crossings of zero count: fading 1 to 0 removes the light value, 0 to 0.5
				// adds it, and 0.5 to 1 changes nothing.
				if( oldAlpha > 0.0f && newAlpha == 0.0f )
					LightingManager.Instance.UpdateRoomLighting( -CurrentState.LightValue, -1.0f );
				if( oldAlpha == 0.0f && newAlpha > 0.0f )
					LightingManager.Instance.UpdateRoomLighting( CurrentState.LightValue, -1.0f );
			}
		}

		private void SetAudio( ItemState oldState, ItemState newState )
		{
			if( SavedData.Alpha > 0.0f )
			{
				if( oldState != null )
					SceneAudioManager.Instance.RemoveItemAudio( UniqueID );
				if( newState != null )
					SceneAudioManager.Instance.AddItemAudio( UniqueID, CurrentState.Audio );
			}
		}

		private void SetAudio( float oldAlpha, float newAlpha )
		{
			if( CurrentState != null )
			{
				if( oldAlpha > 0.0f && newAlpha == 0.0f )
					SceneAudioManager.Instance.RemoveItemAudio( UniqueID );
				if( oldAlpha == 0.0f && newAlpha > 0.0f )
					SceneAudioManager.Instance.AddItemAudio( UniqueID, CurrentState.Audio );
			}
		}
	}
}
